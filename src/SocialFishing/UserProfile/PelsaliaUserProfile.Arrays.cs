/*
 * Keeps typed game objects and their raw serializable forms in step. UPArrayHelper grows or
 * shrinks a raw array while adding to or removing from the matching typed list. The UPcollection
 * family does the same over two lists it receives from the caller and changes in place, so index i
 * in one list pairs with index i in the other. UPIdentifiedCollection adds lookup by an identifier
 * and replaces an object on a duplicate add, while its irreplaceable subclass throws instead.
 * UPCachedDateTime exposes a DateTime over a string stored elsewhere, parsing it on first read and
 * writing the string form back on set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using IxleNor.Common;

namespace SocialFishing.UserProfile
{
    class UPArrayHelper
    {
        /// <summary>
        /// Arrays cannot grow, so a buffer one longer is allocated, the old items are copied in and
        /// the raw item goes in the last slot. Example: raw length 3 gives a buffer of 4 with the
        /// new item at index 3, the same position the typed object takes at the end of the list.
        /// </summary>
        public static void AddObject<TRawType, TType>(TType newObject, TRawType newRawOject, ref TRawType[] rawObjects, ref List<TType> objects)
        {
            TRawType[] buff = new TRawType[rawObjects.Length + 1];
            Array.Copy(rawObjects, 0, buff, 0, rawObjects.Length);
            
            buff[rawObjects.Length] = newRawOject;

            rawObjects = buff;
            objects.Add(newObject);
        }

        /// <summary>
        /// The range check uses only the raw array's length, so both containers must hold the same
        /// count. Example: length 4 and i = 1 copy raw[0] to slot 0, then raw[2] and raw[3] to
        /// slots 1 and 2 of a length-3 array. An index outside 0 to length-1 changes neither
        /// container.
        /// </summary>
        public static void RemoveObject<TRawType, TType>(ref TRawType[] rawObjects, ref List<TType> objects, int i)
        {
            if (i >= rawObjects.Length || i < 0)
                return;

            objects.RemoveAt(i);

            TRawType[] newBuff = new TRawType[rawObjects.Length - 1];
            Array.Copy(rawObjects, 0, newBuff, 0, i);
            Array.Copy(rawObjects, i + 1, newBuff, i, rawObjects.Length - i - 1);

            rawObjects = newBuff;
        }
    }

    public class UPCachedDateTime
    {
        public UPCachedDateTime(Func<string> getter, Action<string> setter, string fieldDescription)
            : this(getter, setter, fieldDescription, null)
        {

        }

        public UPCachedDateTime(Func<string> getter, Action<string> setter, string fieldDescription, DateTime? nullValue)
        {
            IxleNor.Debug.Assert(getter != null, "Getter is null, " + fieldDescription ?? String.Empty);
            IxleNor.Debug.Assert(setter != null, "Getter is null, " + fieldDescription ?? String.Empty);

            m_getter = getter;
            m_setter = setter;
            m_fieldDescription = fieldDescription;
            m_nullValue = nullValue;
        }

        public DateTime Value
        {
            get { return GetInternal(); }
            set { SetInternal(value); }
        }

        /// <summary>
        /// The parsed value is cached only when the stored string is non-null. When the string is
        /// null and a null value was given, that value is returned without caching, so the getter
        /// runs again on every read until a string appears; without a null value, the assertion
        /// fires.
        /// </summary>
        private DateTime GetInternal()
        {
            if (m_cachedValue == null)
            {
                string date = m_getter();
                if (date == null)
                {
                    if (m_nullValue != null)
                    {
                        return (DateTime)m_nullValue;
                    }
                    else
                    {
                        IxleNor.Debug.Assert(false, m_fieldDescription + " can not be null");
                    }
                }

                m_cachedValue = StringConverter.GetInstance().String2DateTime(date);
            }
            return (DateTime)m_cachedValue;
        }

        /// <summary>
        /// Clearing the cache first makes the next read parse the string that was actually stored,
        /// not reuse the DateTime passed in.
        /// </summary>
        private void SetInternal(DateTime value)
        {
            m_cachedValue = null;
            m_setter(StringConverter.GetInstance().DateTime2String(value));
        }

        private Func<string> m_getter;
        private Action<string> m_setter;
        private string m_fieldDescription;
        private DateTime? m_nullValue;
        private DateTime? m_cachedValue;
    }
    
    /// <summary>
    /// Pairs a list of objects with a list of their raw forms, which objectConverter makes at add
    /// time. Both lists belong to the caller and are held by reference, so changes made here show
    /// in whatever owns them. They must start at equal length for index-based removal to stay in
    /// step.
    /// </summary>
    public class UPcollection<TType, TRawType>
    {
        public UPcollection(List<TType> objects, List<TRawType> rawObjects, Func<TType, TRawType> objectConverter)
        {
            m_objects = objects;
            m_rawObjects = rawObjects;
            m_objectConverter = objectConverter;
        }

        public TType[] Objects
        {
            get { return m_objects.ToArray(); }
        }
        
        public virtual void AddObject(TType newObject)
        {
            // The raw form is made and stored first, so if the converter throws, neither list has
            // changed.
            m_rawObjects.Add(m_objectConverter(newObject));
            m_objects.Add(newObject);
        }

        /// <summary>
        /// Matching uses oddObject's Equals. With no match FindIndex gives -1, the assertion fires,
        /// and the index removal below ignores the negative index.
        /// </summary>
        public void RemoveObject(TType oddObject)
        {
            var ind = m_objects.FindIndex(obj => oddObject.Equals(obj));
            IxleNor.Debug.Assert(ind >= 0);
            RemoveObjectByIndex(ind);
        }

        protected void RemoveObjectByIndex(int i)
        {
            if (i >= m_rawObjects.Count || i < 0)
                return;

            m_objects.RemoveAt(i);
            m_rawObjects.RemoveAt(i);
        }
        
        public void Clear()
        {
            m_objects.Clear();
            m_rawObjects.Clear();
        }


        readonly protected Func<TType, TRawType> m_objectConverter;

        protected List<TType> m_objects;
        protected List<TRawType> m_rawObjects;
    }

    public class UPIdentifiedCollection<TType, TRawType, TIndexType> : UPcollection <TType, TRawType>
    {
        public UPIdentifiedCollection(
                                List<TType> objects, List<TRawType> rawObjects,
                                Func<TType, TRawType> objectConverter, Func<TType, TIndexType> identifierGetter)
            : base(objects, rawObjects, objectConverter)
        {
            m_identifierGetter = identifierGetter;
        }

        /// <summary>
        /// Returns default(TType) when no identifier matches, which IsObjectExists reads as absent
        /// by comparing it with null.
        /// </summary>
        public TType GetObjectByIdentifier(TIndexType id)
        {
            return m_objects.Find(item => m_identifierGetter(item).Equals(id));
        }

        /// <summary>
        /// With no match, IndexOf is asked for the default value and returns -1 unless the list
        /// holds that value, and the index removal ignores -1.
        /// </summary>
        public void RemoveObjectByIdentifier(TIndexType id)
        {
            TType objectToDelete = GetObjectByIdentifier(id);
            RemoveObjectByIndex(m_objects.IndexOf(objectToDelete));
        }

        public bool IsObjectExists(TIndexType id)
        {
            return GetObjectByIdentifier(id) != null;
        }

        /// <summary>
        /// Because the old object is removed and the new one appended, a replaced object moves to
        /// the end of both lists instead of keeping its position.
        /// </summary>
        public override void AddObject(TType newObject)
        {
            // overwrite existing objects
            if (IsObjectExists(m_identifierGetter(newObject)))
            {
                RemoveObjectByIdentifier(m_identifierGetter(newObject));
            }

            base.AddObject(newObject);
        }

        protected Func<TType, TIndexType> m_identifierGetter;
    }

    public class UPIrreplaceableIndentifiedCollection<TType, TRawType, TIndexType> : UPIdentifiedCollection<TType, TRawType, TIndexType>
    {
        public UPIrreplaceableIndentifiedCollection(
                                List<TType> objects, List<TRawType> rawObjects,
                                Func<TType, TRawType> objectConverter, Func<TType, TIndexType> identifierGetter)
            : base(objects, rawObjects, objectConverter, identifierGetter)
        {
        }

        /// <summary>
        /// Throws before any change, naming the id and both objects. Otherwise the base add repeats
        /// the lookup, finds nothing to replace, and appends.
        /// </summary>
        public override void AddObject(TType newObject)
        {
            if (IsObjectExists(m_identifierGetter(newObject)))
            {
                throw new Exception(string.Format("Object with same id already exists.\nid: {0}\nold: {1}\nnew: {2}", m_identifierGetter(newObject), GetObjectByIdentifier(m_identifierGetter(newObject)), newObject));
            }

            base.AddObject(newObject);
        }
    }
}
