/*
 * Declares a settable integer order together with an OrderChanged event.
 */
using System;

namespace RensaRio.Collections
{
    public interface IOrderable
    {
        int Order { get; set; }

        event EventHandler<EventArgs> OrderChanged;
    }
}
