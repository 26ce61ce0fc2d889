namespace Vacation
{
    /// <summary>
    /// The title lines that fade in and out over the intro (AloneXmas's credits do the fading).
    /// X and Y mark where the intro's text column starts; the press-start line is put there.
    /// </summary>
    public class FadeCredits : AloneXmas.FadeCredits
    {
        public float X { get; set; }
        public float Y { get; set; }
    }
}
