/*
 * Maps loot entries, and the loot collections that group them, onto XML classes. A collection
 * lists its loots by id and carries its own reward.
 */
using System;
using System.Xml.Serialization;

namespace SocialFishing.Catalog.XMLModel
{
    [Serializable]
    public class Loot
    {
        [XmlAttribute] public string id;
        public string Title;
        public Asset Image;
    }

    public class LootsCollection
    {
        [XmlAttribute] public string id;
        public string Title;
        public float Weight;
        public float Aggressiveness;
        public float ExperienceValue;
        public LootsCollectionLoots Loots;
        public Reward Reward;
    }

    public class LootsCollectionLoots { [XmlElement("LootLink")] public ObjectLink[] LootLink; }
}
