namespace ObroMex.Match3
{
    /// <summary>
    /// How a popup message moves on and off the field; PopupMessageView builds a sequence for each.
    /// </summary>
    public enum PopupMessageViewAnimation
    {
        SlideUp,
        StepUp,
        StepUpRotate,
        StepSlideUp
    }
}
