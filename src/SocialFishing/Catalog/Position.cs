/*
 * Point on a map picture whose X and Y are copied from XML coordinates. For example, 3.5 and 7
 * print as "3.5/7".
 */
namespace SocialFishing.Catalog
{
    /// <summary>
    /// A point on a map picture.
    /// </summary>
    public class Position
    {
        public Position(XMLModel.Coordinates xmlModel)
        {
            X = xmlModel.X;
            Y = xmlModel.Y;
        }

        public float X { get; private set; }
        public float Y { get; private set; }

        public override string ToString()
        {
            return X + "/" + Y;
        }
    }
}
