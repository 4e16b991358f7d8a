using CyneRex.TemplateManipulator.Schema.Builder;
using CyneRex.TemplateManipulator.Schema.Model;
using CyneRex.TemplateManipulator.V4.Enums;
using CyneRex.TemplateManipulator.V4.Enums.ImageProcessing;

namespace CyneRex.TemplateManipulator.Schema.Categories;

public static class ImageProcessingCategory
{
    public static ActionCategory Build() => Category.Define(ActionAvailableTypeV4.ImageProcessing)
        .Title("Image processing")
        .Summary("Screenshots: capture the browser page (on ZDroid, the device screen) into an image file.")
        .Action(ImageProcessingActionTypeV4.None,
            "Image processing — take a screenshot into a file.", BuildScreenshot)
        .Build();

    private static void BuildScreenshot(ActionTypeBuilder a) => a
        .Variant(ImageProcessingActionTypeV4.None, "Take a screenshot and save it to OutputFile. A screenshot of ONE element is not this action (see the element categories' GetAttribute).", v => v
            .Param(ActionImageProcessingParametersTypeV4.SourceImage, p => p
                .OfKind(ParameterKind.Enum).Required()
                .Description("Image source. 'Browser' captures the browser page; on ZDroid it captures the device screen.")
                .Example("Browser"))
            .Param(ActionImageProcessingParametersTypeV4.OutputFile, p => p
                .OfKind(ParameterKind.FilePath)
                .Description("Path of the image file to write.")));
}
