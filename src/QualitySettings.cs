/*
 * Maps the current quality from GameSettings to a fog distance and a fog particle count. Both are
 * read fresh on each access, so a quality change applies from the next read.
 */
namespace Quality
{
    public static class QualitySettings
    {
        public static float FogDistance
        {
            get
            {
                switch (GameSettings.Instance.Quality)
                {
                    case QualityType.Low: return 40f;
                    case QualityType.Medium: return 60f;
                    case QualityType.High: return 80f;
                    // Default covers Ultra and any other value, which gets the largest distance.
                    default: return 100f;
                }
            }
        }

        public static int FogParticles
        {
            get
            {
                switch (GameSettings.Instance.Quality)
                {
                    // Low turns fog particles off entirely with a count of zero.
                    case QualityType.Low: return 0;
                    case QualityType.Medium: return 100;
                    case QualityType.High: return 200;
                    default: return 400;
                }
            }
        }
    }
}
