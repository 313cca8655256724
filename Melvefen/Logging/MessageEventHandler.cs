/*
 * Callback signature for listeners that receive one log text string.
 */
namespace Melvefen.Logging
{
    public delegate void MessageEventHandler(string message);
}
