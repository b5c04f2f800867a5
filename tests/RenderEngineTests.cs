/*
 * Renders small surfaces through WebFigureRenderer and the engine's native forms and checks what
 * comes back. Render encodes a figure, checks the PNG signature and decodes it to a Bitmap, which
 * the facts then measure or compare with SamePixels. The other facts cover the logo figure, a crop
 * that leaves no pixels, and native forms that take and give plain .NET values.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using MathWorks.MIDELOR.NET.Arrays;
using MathWorks.MIDELOR.NET.WebFigures;
using MathWorks.MIDELOR.NET.WebFigures.RenderEngine;
using Xunit;
using Native = MathWorks.MIDELOR.NET.WebFigures.RenderEngineNative;

public class RenderEngineTests
{
    /// <summary>
    /// Four rows by three columns with one peak; the heights run from 0 to 3, so the surface has a
    /// height range to colour.
    /// </summary>
    internal static readonly double[,] Ridge = { { 0, 1, 0 }, { 1, 3, 1 }, { 0, 1, 0 }, { 0, 0, 0 } };

    private static Bitmap Render(WebFigureRenderParameters parameters)
    {
        byte[] png = new WebFigureRenderer().RenderToEncodedBytes(parameters);
        // A PNG file starts with the byte 0x89 followed by the ASCII letters PNG.
        Assert.Equal("PNG", System.Text.Encoding.ASCII.GetString(png, 1, 3));
        return new Bitmap(new MemoryStream(png));
    }

    /// <summary>
    /// Walks only the size of a, so b must be at least as large or GetPixel throws.
    /// </summary>
    private static bool SamePixels(Bitmap a, Bitmap b)
    {
        for (int y = 0; y < a.Height; y++)
            for (int x = 0; x < a.Width; x++)
                if (a.GetPixel(x, y) != b.GetPixel(x, y))
                    return false;
        return true;
    }

    [Fact]
    public void RendersAWebFigureToAPngOfTheAskedSizeLessTheCrop()
    {
        WebFigureRenderParameters parameters = new WebFigureRenderParameters(new WebFigure(WebFigureTests.Struct(Ridge)));
        parameters.Width = 120;
        parameters.Height = 90;
        parameters.CropLeft = 10;
        parameters.CropTop = 5;
        Bitmap image = Render(parameters);
        // The image is 120 - 10 wide and 90 - 5 high.
        Assert.Equal(new Size(110, 85), image.Size);

        parameters.Rotation += 90;
        Assert.False(SamePixels(image, Render(parameters)));

        parameters.ImageFormat = ImageFormat.Jpeg;
        // Every JPEG file starts with the FF D8 start-of-image marker.
        byte[] jpeg = new WebFigureRenderer().RenderToEncodedBytes(new WebFigureRenderParameters(parameters));
        Assert.Equal(new byte[] { 0xFF, 0xD8 }, new[] { jpeg[0], jpeg[1] });
    }

    [Fact]
    public void RendersTheLogoFigure()
    {
        WebFigure logo = new WebFigure(new DefaultWebFigures().LogoWF());
        Assert.Equal(new Size(logo.Width, logo.Height), Render(new WebFigureRenderParameters(logo)).Size);
    }

    [Fact]
    public void RefusesACropLargerThanTheImage()
    {
        WebFigureRenderParameters parameters = new WebFigureRenderParameters(new WebFigure(WebFigureTests.Struct(Ridge)));
        // Cropping the whole width leaves no columns to draw.
        parameters.CropLeft = parameters.Width;
        Assert.Throws<WebFigureRenderFailedException>(() => new WebFigureRenderer().RenderToImage(parameters));
    }

    [Fact]
    public void NativeFormsTakeAndGivePlainValues()
    {
        object image = new Native.WebFigureRenderEngine().renderHelper(Ridge, "id", 30, 40, 20, 10, 0, 0, 0, 0, "png");
        Assert.Equal(new[] { 30, 40, 3 }, new[] { ((Array) image).GetLength(0), ((Array) image).GetLength(1), ((Array) image).GetLength(2) });

        WebFigure logo = new WebFigure((MWArray) new Native.DefaultWebFigures().LogoWF());
        Assert.NotEqual(logo.Uuid, new WebFigure((MWArray) new Native.DefaultWebFigures().LogoWF()).Uuid);
    }
}
