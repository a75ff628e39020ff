/*
 * Untyped base-class overrides that forward to the typed accessors for T and box their results as
 * object.
 */
using UnityEngine;
using System.Linq;

[System.Serializable]
public partial class CatalogObjectReference<T>: CatalogObjectReferenceBase where T:class
{
    
    public sealed override object GetObject()
    {
        return GetObjectTyped();
    }
    
    public sealed override object[] GetAllObjects()
    {
        return GetAllObjectsTyped().Cast<object>().ToArray ();
    }
    
    public sealed override void SetReference(object obj)
    {
       // The as cast passes a value that is not a T on as null.
       SetReferenceTyped(obj as T);
    }
}
