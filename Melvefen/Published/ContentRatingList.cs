/*
 * A list of LocalContentRating entries with no added behaviour.
 */
using System.Collections.Generic;

namespace Melvefen.Published
{
    public class ContentRatingList : List<LocalContentRating>
    {
        public ContentRatingList()
            : base()
        {
            
        }
    }
}
