using System;

namespace SocialFishing.Catalog
{
    /// <summary>
    /// Marks a quest condition class with the kind of condition it implements.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class QuestClassAttribute : Attribute
    {
        public QuestClassAttribute(QuestType type)
        {
            Type = type;
        }

        public QuestType Type { get; private set; }
    }
}
