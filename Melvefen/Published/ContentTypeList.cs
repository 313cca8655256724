/*
 * A list of LocalContentType entries with no added behaviour.
 */
using System.Collections.Generic;

namespace Melvefen.Published
{
    public class ContentTypeList : List<LocalContentType>
    {
        public ContentTypeList()
            : base()
        {
            
        }
    }
}
