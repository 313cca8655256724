using System.Xml.Serialization;

namespace Melvefen.Serialization
{
	/// <summary>
	/// All classes which can be serialized to or from a .NET serialization mechanism 
	/// MUST implement IBaggable in order to be serialized properly. 
	/// </summary>
	public interface IBaggable
	{
		/// <summary>
		/// The IBaggable implementor's GetDataBag() method is used to produce a DataBag, the object which can be
		/// serialized regardless of language or assemly/type version
		/// </summary>
		DataBag GetDataBag();

		// The constructor of IBaggable implementors MUST accept a DataBag as a parameter.
		// It may be a protected constructor in some cases, but the .NET serialization
		// mechanism must be able to access the constructor, wherever it is.
		// The constructor used for unbagging should be of this form:
		// ClassThatImplementsIBaggable(DataBag databag);
	}
}
