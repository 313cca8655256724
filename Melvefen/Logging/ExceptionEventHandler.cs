/*
 * Callback signature for listeners that receive log text plus its exception.
 */
using System;

namespace Melvefen.Logging
{
    public delegate void ExceptionEventHandler(string message, Exception ex);
}
