/*
 * Pairs an upload slot's Guid with the string ID of an image.
 */
using System;

namespace Bellarix.Silverlight.PhotoBrowser.Server
{
    public class ImageSlotInfo
    {
        public Guid ImageSlotID { get; set; }

        public string ImageID { get; set; }
    }
}
