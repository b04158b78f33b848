// Stand-in for the camera and photo gallery plugin. The gallery is the Pictures folder of the phone's
// storage; the camera writes a blank placeholder picture. Both hand back a file in the cache folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;

namespace Plugin.Media.Abstractions
{
    public class MediaFile
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }

    public class StoreCameraMediaOptions
    {
        public bool SaveToAlbum { get; set; }
        public string Directory { get; set; }
        public string Name { get; set; }
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static MediaImplementation Current { get; } = new MediaImplementation();
    }

    public class MediaImplementation
    {
        public bool IsCameraAvailable => true;
        public bool IsTakePhotoSupported => true;
        public bool IsPickPhotoSupported => true;

        public Task<bool> Initialize() => Task.FromResult(true);

        // The newest file of the gallery, whatever its type, copied into the cache folder; null when there is none.
        public Task<MediaFile> PickPhotoAsync()
        {
            FileInfo newest = new DirectoryInfo(PhoneStorage.Folder("Pictures")).GetFiles()
                .OrderByDescending(file => file.LastWriteTimeUtc)
                .FirstOrDefault();
            if (newest == null)
                return Task.FromResult<MediaFile>(null);
            string copy = Path.Combine(FileSystem.CacheDirectory, newest.Name);
            newest.CopyTo(copy, true);
            return Task.FromResult(new MediaFile(copy));
        }

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            string folder = Directory.CreateDirectory(Path.Combine(FileSystem.CacheDirectory, options.Directory ?? string.Empty)).FullName;
            string path = Path.Combine(folder, options.Name);
            File.WriteAllBytes(path, BlankJpeg());
            return Task.FromResult(new MediaFile(path));
        }

        // A 1x1 baseline JPEG of one grey component: every coefficient zero, so it is mid grey.
        static byte[] BlankJpeg()
        {
            var bytes = new List<byte> { 0xFF, 0xD8, 0xFF, 0xDB, 0x00, 0x43, 0x00 };
            bytes.AddRange(Enumerable.Repeat((byte)1, 64));
            bytes.AddRange(new byte[] { 0xFF, 0xC0, 0x00, 0x0B, 0x08, 0x00, 0x01, 0x00, 0x01, 0x01, 0x01, 0x11, 0x00 });
            // DC and AC Huffman tables, each with a single one-bit code for symbol 0.
            foreach (byte table in new byte[] { 0x00, 0x10 })
            {
                bytes.AddRange(new byte[] { 0xFF, 0xC4, 0x00, 0x14, table, 0x01 });
                bytes.AddRange(new byte[16]);
            }
            // Scan: DC difference 0, then end of block; the bits are padded with ones.
            bytes.AddRange(new byte[] { 0xFF, 0xDA, 0x00, 0x08, 0x01, 0x01, 0x00, 0x00, 0x3F, 0x00, 0x3F, 0xFF, 0xD9 });
            return bytes.ToArray();
        }
    }
}
