namespace Talritix
{
    /// <summary>
    /// Hands out the one Talritix instance of the game.
    /// </summary>
    public static class CREATOR
    {
        private static Talritix talritix = new Talritix();

        public static Talritix GetTalritix()
        {
            return talritix;
        }
    }
}
