// Stands in for SignaturePad.Forms.SignatureImageFormat.
namespace SignaturePad.Forms
{
    /// <summary>
    /// The encoding of a signature image.
    /// </summary>
    public enum SignatureImageFormat
    {
        Png
    }
}
