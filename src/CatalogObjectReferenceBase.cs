/// <summary>
/// Untyped access to a reference to a catalog object, for code that does not know the object's
/// type.
/// </summary>
[System.Serializable]
public abstract class CatalogObjectReferenceBase
{
    public abstract object GetObject();

    public abstract object[] GetAllObjects();

    public abstract void SetReference(object obj);
}
