namespace RemoteCalendars.ICalGenerator
{
    /// <summary>
    /// Lista dei commenti
    /// </summary>
    public class CommentList : System.Collections.CollectionBase
    {
        // Definisce un indexer per essere sicuri di trattare un oggetto di tipo CommentObject.
        public CommentObject this[int index]
        {
            get
            {
                // The cast throws InvalidCastException for objects stored through the untyped
                // IList interface.
                return ((CommentObject)List[index]);
            }
            set
            {
                List[index] = value;
            }
        }

        // Aggiunge un commento
        public int Add(CommentObject commentObject)
        {
            // Returns the position of the appended comment; a null comment throws
            // ArgumentNullException.
            return (List.Add(commentObject));
        }
        // Rimuove un commento
        public void Remove(CommentObject commentObject)
        {
            List.Remove(commentObject);
        }
        // Inserisce un commento in una posizione voluta
        public void Insert(int index, CommentObject commentObject)
        {
            // An index outside 0 to Count throws ArgumentOutOfRangeException.
            List.Insert(index, commentObject);
        }
    }
}
