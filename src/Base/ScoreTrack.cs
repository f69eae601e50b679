/*
 * Static store for the deepest depth: DrillerControl writes it and GameOverLogic shows it.
 */
namespace Base
{
    public static class ScoreTrack
    {
        public static float DepthScore;
    }
}
