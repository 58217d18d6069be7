namespace ValvaToRefitInternalGenerated
{
    /// <summary>
    /// Marks the Refit implementations in Generated so that trimming keeps them.
    /// </summary>
    [global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct | global::System.AttributeTargets.Method | global::System.AttributeTargets.Property | global::System.AttributeTargets.Constructor)]
    internal sealed class PreserveAttribute : global::System.Attribute
    {
    }
}
