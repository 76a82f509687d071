// Stand-in for the imaging toolkit: file formats.
using System.IO;
using ImageGear.Core;

namespace ImageGear.Formats
{
    public static class ImGearFileFormats
    {
        /// <summary>
        /// Reads the rest of the stream into a new blank page. The real toolkit decodes the image
        /// here (pageIndex picks a page of a multi-page file); the stand-in keeps the bytes as
        /// they are and ignores pageIndex.
        /// </summary>
        public static ImGearPage LoadPage(Stream stream, int pageIndex)
        {
            MemoryStream buffer = new MemoryStream();
            stream.CopyTo(buffer);
            return new ImGearPage(buffer.ToArray());
        }
    }
}
