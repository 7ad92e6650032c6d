using System;

namespace TorteRia.Core
{
    public class RalneRioMetadata
    {
        public RalneRioMetadata()
        {
            type = 'c';
            tag = MetadataTag.FREESPACE;
            content = "";
        }
        /// <summary>
        /// Builds an entry from a raw numeric tag; type should be one of the MetadataType codes.
        /// </summary>
        public RalneRioMetadata(uint ulTag, char cType, object oContent)
        {
            tag = ulTag;
            type = cType;
            content = oContent;
        }
        /// <summary>
        /// Needs a string of at least four characters; only the first four form the tag.
        /// </summary>
        public RalneRioMetadata(string sTag, char cType, object oContent)
        {
            tag = MetadataTag.MAKETAG(sTag[0], sTag[1], sTag[2], sTag[3]);
            type = cType;
            content = oContent;
        }
        //This tells it how to output when the object is converted to a string, when printed for example
        public override String ToString()
        {
            string text;
            if (name != null) text = name + ": ";
            else
                text = MetadataTag.getDescription(tag) + ": ";
            if (type == 'H')
                text += ((uint)content).ToString("X");
            else if (type == 'c')
                text += (string)content;
            else text += content.ToString();
            return text;
        }
        /// <summary>
        /// Entries with a name compare by name, others by tag; obj must be a RalneRioMetadata or
        /// the cast throws.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (name != null)
                return name.Equals(((RalneRioMetadata)obj).name);
            else
                return tag.Equals(((RalneRioMetadata)obj).tag);
        }
        public override int GetHashCode()
        {
            // Hashes what Equals compares: the name when there is one, else the tag.
            return name != null ? name.GetHashCode() : tag.GetHashCode();
        }
        public String AddNoteString;
        public Object content;
        public float fillColorA = 1.0f, fillColorR = 1.0f, fillColorG = 1.0f, fillColorB = 1.0f;
        public String fontName;
        public float fontSize;
        public String formatString;
        /// <summary>
        /// Default display length for an overlay entry, in the units the consumer expects.
        /// </summary>
        public int frameDuration = 100000;
        public int frameFade;
        public int frameIn;
        public uint justification;
        /// <summary>
        /// Positions default to 0.5, the centre of the normalised 0..1 frame.
        /// </summary>
        public float mouseX = 0.5f;
        public float mouseY = 0.5f;
        public String name;
        public int parallax;
        /// <summary>
        /// Alpha defaults to opaque while the colour components default to 0.
        /// </summary>
        public float slateColorA = 1.0f, slateColorR, slateColorG, slateColorB;
        public float strokeColorA = 1.0f, strokeColorR, strokeColorG, strokeColorB;
        public int strokeWidth;
        public uint tag;
        public char type;
        public float xOverlayCenter = 0.5f;
        public float yOverlayCenter = 0.5f;
    }

    /// <summary>
    /// Single-character type codes stored in RalneRioMetadata.type; ToString formats 'H' as hex and
    /// 'c' as text.
    /// </summary>
    public class MetadataType
    {
        public MetadataType() { }
        /// <summary>type = ascii string</summary>
        public static char STRING = 'c';
        /// <summary>type = char</summary>
        public static char SIGNED_BYTE = 'b';
        /// <summary>type = unsigned char</summary>
        public static char UNSIGNED_BYTE = 'B';
        /// <summary>type = double</summary>
        public static char DOUBLE = 'd';
        /// <summary>type = float</summary>
        public static char FLOAT = 'f';
        /// <summary>type = guid</summary>
        public static char GUID = 'G';
        /// <summary>type = uint32 as hexadecimal text</summary>
        public static char UNSIGNED_LONG_HEX = 'H';
        /// <summary>type = int32</summary>
        public static char SIGNED_LONG = 'l';
        /// <summary>type = uint32</summary>
        public static char UNSIGNED_LONG = 'L';
        /// <summary>type = int16</summary>
        public static char SIGNED_SHORT = 's';
        /// <summary>type = uint16</summary>
        public static char UNSIGNED_SHORT = 'S';
        /// <summary>type = utf8/xml string</summary>
        public static char XML = 'x';
        /// <summary>NOT supported in text markup, type = any data</summary>
        public static char CUSTOM_DATA = (char)0;
    }
}
