using Melvefen.Serialization;

namespace Melvefen.Client.Messages
{
    /// <summary>
    /// Sent on a quiet link to provoke traffic, so a dead link shows.
    /// </summary>
    public class Ping : IBaggable
    {
        public Ping()
        {
        }

        public Ping(DataBag dataBag)
        {
        }

        public DataBag GetDataBag()
        {
            return new DataBag("Melvefen Ping");
        }
    }
}
