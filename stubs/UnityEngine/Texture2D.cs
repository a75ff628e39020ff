// Stand-in for UnityEngine.Texture2D (Unity engine): a 2D image; art is not here, so a loaded texture is blank with the file's size.
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { m_width = width; m_height = height; }

        /// <summary>Takes the size from a PNG header (other formats keep the current size); pixels are not kept.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return data != null && data.Length > 0;
            m_width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            m_height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }
}
