namespace Host.Scenes
{
    static class Photoroom
    {
        public static void Build()
        {
            var canvas = Shared.Begin();
            Shared.Done(canvas);
            Shared.End(canvas);
        }
    }
}
