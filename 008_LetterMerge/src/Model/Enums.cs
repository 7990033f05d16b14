/*
 * Both enums number their members from 1, so a default zero is unnamed.
 */
namespace LetterMerge.Model
{
    public enum AttachmentType
    {
        Template = 1,
        MergedDocument = 2
    }

    public enum LetterMergeSource
    {
        Template = 1,
        File = 2
    }
}
