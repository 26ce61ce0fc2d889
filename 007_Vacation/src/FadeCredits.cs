namespace Vacation
{
    /// <summary>
    /// The title lines that fade in and out over the intro (AloneXmas's credits do the fading),
    /// placed at the X and Y the intro gives; the press-start line is put there too.
    /// </summary>
    public class FadeCredits : AloneXmas.FadeCredits
    {
        public FadeCredits()
        {
            Centered = false;
        }
    }
}
