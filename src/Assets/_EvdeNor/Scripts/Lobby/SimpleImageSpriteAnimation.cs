namespace EvdeNor
{
    /// <summary>
    /// A frame animation that plays when enabled and tells onComplete at its end.
    /// </summary>
    public class SimpleImageSpriteAnimation : ImageSpriteFrameAnimation
    {
        public System.Action onComplete
        {
            get { return completion; }
            set { completion = value; }
        }
    }
}
