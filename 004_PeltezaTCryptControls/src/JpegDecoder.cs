using System.IO;
using System.Text;
using Pelteza.Helper;

namespace Pelteza.TCrypt.Image.Core
{
    /// <summary>
    /// Reads a JPEG file and the protection trailer that may follow its EOI marker: the ASCII tag
    /// "TCRYPT", one byte with the ProtectedImages.Type, then the DER bytes of the CMS.
    /// </summary>
    public class JpegDecoder
    {
        private const string TAG = "TCRYPT";
        private readonly byte[] _data;

        public JpegDecoder(Stream stream)
        {
            MemoryStream memory = new MemoryStream();
            stream.CopyTo(memory);
            stream.Close();
            _data = memory.ToArray();
        }

        /// <summary>
        /// Gives the image part (SOI to EOI) and the CMS of the trailer. A JPEG without trailer,
        /// or a file that is no JPEG, is SOURCE with a null CMS.
        /// </summary>
        public ProtectedImages.Type GetImageType(ref byte[] image, ref byte[] cms)
        {
            cms = null;
            int end = FindEndOfImage();
            if (end < 0)
            {
                image = null;
                return ProtectedImages.Type.SOURCE;
            }
            image = new byte[end];
            System.Array.Copy(_data, image, end);

            int start = end + TAG.Length + 1;
            if (_data.Length <= start || Encoding.ASCII.GetString(_data, end, TAG.Length) != TAG)
            {
                return ProtectedImages.Type.SOURCE;
            }
            cms = new byte[_data.Length - start];
            System.Array.Copy(_data, start, cms, 0, cms.Length);
            return (ProtectedImages.Type)_data[end + TAG.Length];
        }

        /// <summary>
        /// Walks the markers: segments by their lengths, the entropy-coded data after SOS up to
        /// the next marker. Returns the offset just after EOI, or -1 for no JPEG.
        /// </summary>
        private int FindEndOfImage()
        {
            if (_data.Length < 4 || _data[0] != 0xFF || _data[1] != 0xD8)
            {
                return -1;
            }
            int pos = 2;
            while (pos + 1 < _data.Length)
            {
                if (_data[pos] != 0xFF)
                {
                    return -1;
                }
                byte marker = _data[pos + 1];
                if (marker == 0xFF)
                {
                    pos++;
                    continue;
                }
                if (marker == 0xD9)
                {
                    return pos + 2;
                }
                if (marker == 0x01 || (marker >= 0xD0 && marker <= 0xD8))
                {
                    pos += 2;
                    continue;
                }
                if (pos + 3 >= _data.Length)
                {
                    return -1;
                }
                pos += 2 + ((_data[pos + 2] << 8) | _data[pos + 3]);
                if (marker == 0xDA)
                {
                    while (pos + 1 < _data.Length &&
                           !(_data[pos] == 0xFF && _data[pos + 1] != 0x00 && (_data[pos + 1] < 0xD0 || _data[pos + 1] > 0xD7)))
                    {
                        pos++;
                    }
                }
            }
            return -1;
        }
    }
}
