namespace Pixo
{
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            using (PixoGame game = new PixoGame())
            {
                game.Run();
            }
        }
    }
#endif
}
