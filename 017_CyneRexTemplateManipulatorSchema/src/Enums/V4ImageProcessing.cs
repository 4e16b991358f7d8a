// Enum library of the action catalog: the members of the ImageProcessing category.

namespace CyneRex.TemplateManipulator.V4.Enums.ImageProcessing
{
    public enum ActionImageProcessingParametersTypeV4
    {
        SourceImage,
        OutputFile,
    }

    public enum ImageProcessingActionTypeV4
    {
        None,
    }
}
