/*
 * Generic delegate types for one to four arguments, each in a value-returning and a void form.
 */
namespace RensaRio
{
    /// <summary>
    /// The return type is the first type parameter.
    /// </summary>
    public delegate TResult EventHandler<TResult, TArg>(TArg arg);
    public delegate TResult EventHandler<TResult, TArg1, TArg2>(TArg1 a1, TArg2 a2);
    public delegate TResult EventHandler<TResult, TArg1, TArg2, TArg3>(TArg1 a1, TArg2 a2, TArg3 a3);
    public delegate TResult EventHandler<TResult, TArg1, TArg2, TArg3, TArg4>(TArg1 a1, TArg2 a2, TArg3 a3, TArg4 a4);

    /// <summary>
    /// KeyedBucket raises with the one-argument form; ParentChildCollection passes parent then
    /// child.
    /// </summary>
    public delegate void VoidEventHandler<TArg>(TArg arg);
    public delegate void VoidEventHandler<TArg1, TArg2>(TArg1 a1, TArg2 a2);
    public delegate void VoidEventHandler<TArg1, TArg2, TArg3>(TArg1 a1, TArg2 a2, TArg3 a3);
    public delegate void VoidEventHandler<TArg1, TArg2, TArg3, TArg4>(TArg1 a1, TArg2 a2, TArg3 a3, TArg4 a4);
}
