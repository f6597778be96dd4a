// Stand-in for the host framework's common types; the real host is not here and is not rebuilt.
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    public enum AttributeAccess
    {
        ReadOnly,
        ReadWrite,
    }

    public enum UpdateBehavior
    {
        SingleInitiationOrAllInitiations,
        Polled,
        SessionCached,
    }

    public enum Units
    {
        None,
        Unitless,
        Hertz,
        Second,
        DecibelMilliwatts,
    }

    /// <summary>
    /// The closed range that an integer-coercible attribute coerces its value into.
    /// </summary>
    public sealed class Range
    {
        public Range(int minimum, int maximum)
        {
            this.Minimum = minimum;
            this.Maximum = maximum;
        }

        public int Minimum { get; }

        public int Maximum { get; }
    }

    /// <summary>
    /// One item of a settings panel: an attribute's control or a named group, with the items it holds.
    /// </summary>
    public interface IViewModelAttribute
    {
        string Name { get; }

        IEnumerable<IViewModelAttribute> Items { get; }
    }

    public delegate IEnumerable<IViewModelAttribute> ViewModelAttributeListCreatorDelegate();
}
