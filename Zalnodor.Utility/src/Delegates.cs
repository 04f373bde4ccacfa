namespace Zalnodor.Utility
{
    /// <summary>
    /// Generic delegate shapes used across the library: callbacks for iteration, filtering,
    /// comparison and equality, plus FunctionDelegate for calls with a result and up to six
    /// parameters, and SubDelegate for calls without one and up to four.
    /// </summary>
    public delegate void ForEachDelegate<T>(T item);
    public delegate T FilterDelegate<T>(T src);
    public delegate int CompareDelegate<T>(T val1, T val2);
    public delegate bool EqualsDelegate<T>(T val1, T val2);

    /// <summary>
    /// DelegateUtil binds property getters to this form; SubDelegate&lt;P1&gt; serves setters and
    /// event accessors.
    /// </summary>
    public delegate R FunctionDelegate<R>();
    public delegate R FunctionDelegate<R, P1>(P1 p1);
    public delegate R FunctionDelegate<R, P1, P2>(P1 p1, P2 p2);
    public delegate R FunctionDelegate<R, P1, P2, P3>(P1 p1, P2 p2, P3 p3);
    public delegate R FunctionDelegate<R, P1, P2, P3, P4>(P1 p1, P2 p2, P3 p3, P4 p4);
    public delegate R FunctionDelegate<R, P1, P2, P3, P4, P5>(P1 p1, P2 p2, P3 p3, P4 p4, P5 p5);
    public delegate R FunctionDelegate<R, P1, P2, P3, P4, P5, P6>(P1 p1, P2 p2, P3 p3, P4 p4, P5 p5, P6 p6);

    /// <summary>
    /// The void twin of FunctionDelegate: the parameters only, no result.
    /// </summary>
    public delegate void SubDelegate();
    public delegate void SubDelegate<P1>(P1 p1);
    public delegate void SubDelegate<P1, P2>(P1 p1, P2 p2);
    public delegate void SubDelegate<P1, P2, P3>(P1 p1, P2 p2, P3 p3);
    public delegate void SubDelegate<P1, P2, P3, P4>(P1 p1, P2 p2, P3 p3, P4 p4);
}
