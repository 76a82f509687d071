// Stand-in for the imaging toolkit: file formats.
using System.IO;
using ImageGear.Core;

namespace ImageGear.Formats
{
    public static class ImGearFileFormats
    {
        /// <summary>
        /// Reads the rest of the stream and returns a new blank page. The real toolkit decodes the
        /// image here (pageIndex picks a page of a multi-page file); the stand-in discards the bytes
        /// and ignores pageIndex.
        /// </summary>
        public static ImGearPage LoadPage(Stream stream, int pageIndex)
        {
            stream.CopyTo(Stream.Null);
            return new ImGearPage();
        }
    }
}
