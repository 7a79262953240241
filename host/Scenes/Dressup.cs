namespace Host.Scenes
{
    static class Dressup
    {
        public static void Build(int buildIndex)
        {
            var canvas = Shared.Begin();
            Shared.Done(canvas);
            if (buildIndex == 4) Shared.SceneLock(canvas);
            Shared.End(canvas);
        }
    }
}
