namespace AssemblyCSharp
{
    // App42 leaderboard settings: put the keys of the App42 app here.
    public class Constant
    {
        public string apiKey = "APP42_API_KEY";
        public string secretKey = "APP42_SECRET_KEY";
        public string gameName = "SnakeVsBlocks";
    }
}
