namespace Host.Scenes
{
    static class Ring
    {
        public static void Build()
        {
            var canvas = Shared.Begin();
            Shared.Done(canvas);
            Shared.End(canvas);
        }
    }
}
