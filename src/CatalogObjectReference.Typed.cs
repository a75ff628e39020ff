/// <summary>
/// Typed half of the catalog object reference: a subclass names the catalog manager it reads.
/// </summary>
public abstract partial class CatalogObjectReference<T>
{
    public abstract T GetObjectTyped();

    public abstract T[] GetAllObjectsTyped();

    public abstract void SetReferenceTyped(T obj);
}
