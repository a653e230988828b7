/*
 * Enumerations naming histogram kinds and the regions a histogram is built from.
 */
namespace RGBHistogramGenerator.Enumerations
{
    public enum HistogramType
    {
        Unweighted = 0,
        KernelBased = 1,
        Weighted = 2,
    }

    public enum SourceType
    {
        Target = 0,
        Candidate = 1,
        WholeImage = 2,
    }
}
