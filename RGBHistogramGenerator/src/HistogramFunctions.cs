namespace RGBHistogramGenerator
{
    using TrackerGraphic;

    /// <summary>
    /// A delegate of an kernel profile.
    /// </summary>
    public delegate float KernelProfileCalculation(float distance);
}
