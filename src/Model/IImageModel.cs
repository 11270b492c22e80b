/*
 * Describes an image entry for its users: file name, path, size and change date, the loaded image
 * with its pixel size and resolution text, a selection flag, and a rotation that can be set
 * directly or stepped left or right.
 */
using System;
using System.Drawing;
using System.Windows.Media.Imaging;

namespace ImageToPDFLib.Model
{
    public interface IImageModel
    {
        DateTime ChangedDate { get; }
        long FileLength { get; }
        string Filename { get; }
        string FileSize { get; }
        string FormattedFileSize { get; }
        Image Image { get; }
        string ImageFileFullPath { get; set; }
        RotateFlipType ImageRotateFlipType { get; }
        Rotation ImageRotation { get; set; }
        Size ImageSize { get; }
        bool IsSelected { get; set; }
        string Name { get; }
        long PixelCount { get; }
        string ResolutionString { get; }

        void RotateLeft();
        void RotateRight();
    }
}
