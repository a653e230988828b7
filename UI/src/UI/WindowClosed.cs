namespace UI
{
    /// <summary>
    /// Raised when a side window closes: true when it was only hidden, false when really closed.
    /// </summary>
    public delegate void WindowClosed(bool closed);
}
