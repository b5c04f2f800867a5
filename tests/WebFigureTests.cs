/*
 * Tests that a WebFigure built from a struct array keeps its fields and renders the color triple
 * as hex, rejects bad input with a specific exception, resolves attach-type names in any case, and
 * loads the control's toolbox bitmap. Struct supplies a complete struct that tests then alter.
 */
using System;
using System.Drawing;
using MathWorks.MIDELOR.NET.Arrays;
using MathWorks.MIDELOR.NET.WebFigures;
using MathWorks.MIDELOR.NET.WebFigures.Service;
using Xunit;

public class WebFigureTests
{
    /// <summary>
    /// Only the heights vary between tests; the uuid, sizes, view angles and color are fixed so
    /// assertions can compare against these constants.
    /// </summary>
    internal static MWStructArray Struct(double[,] heights)
    {
        MWStructArray wf = new MWStructArray();
        wf["uuid"] = "test-figure";
        wf["figData"] = new MWNumericArray(heights);
        wf["width"] = 200;
        wf["height"] = 150;
        wf["rotation"] = 30;
        wf["elevation"] = 45;
        // Components in 0..1 scale to bytes: 0.5 gives 128 (80), 1 gives 255 (FF) and 0 gives 00,
        // hence "#80FF00".
        wf["backgroundColor"] = new MWNumericArray(new double[] { 0.5, 1, 0 });
        return wf;
    }

    [Fact]
    public void KeepsTheFieldsOfAWebFigureStruct()
    {
        WebFigure figure = new WebFigure(Struct(new double[,] { { 0, 1 }, { 2, 3 } }));

        Assert.Equal("test-figure", figure.Uuid);
        Assert.Equal(new double[,] { { 0, 1 }, { 2, 3 } }, ((MWNumericArray) figure.FigureData).ToArray());
        Assert.Equal(new[] { 200, 150, 30, 45 }, new[] { figure.Width, figure.Height, figure.Rotation, figure.Elevation });
        Assert.Equal("#80FF00", figure.BackgroundColorStr);
    }

    [Fact]
    public void RefusesANonStructAndAStructLackingAField()
    {
        MWStructArray lacking = Struct(new double[,] { { 0 } });
        // Nulling one field stands for a missing one.
        lacking["elevation"] = null;

        foreach (MWArray array in new MWArray[] { "not a struct", lacking })
        {
            ArgumentException ex = Assert.ThrowsAny<ArgumentException>(() => new WebFigure(array));
            // ThrowsAny also passes for subclasses, so the exact type is checked by name.
            Assert.Equal("InvalidWebFigureMWStructArrayException", ex.GetType().Name);
        }
    }

    [Fact]
    public void ResolvesAnAttachTypeInAnyCaseAndUnknownOtherwise()
    {
        Assert.Equal(WebFigureAttachType.session, WebFigureServiceUtility.resolveAttachType("SeSSion"));
        Assert.Equal(WebFigureAttachType.unknown, WebFigureServiceUtility.resolveAttachType("nowhere"));
    }

    [Fact]
    public void TheControlsToolboxBitmapIsAnImage()
    {
        ToolboxBitmapAttribute toolbox = (ToolboxBitmapAttribute) Attribute.GetCustomAttribute(typeof(WebFigureControl), typeof(ToolboxBitmapAttribute));

        Assert.NotNull(toolbox.GetImage(typeof(WebFigureControl)));
    }
}
