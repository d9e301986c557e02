namespace RemoteCalendars.ICalGenerator
{
    /// <summary>
    /// Lista di frequenze di ripetizione.
    /// Questa classe è stata introdotta per rendere più snella la creazione di eventi ricorrenti di un certo tipo.
    /// </summary>
    public class RecurrenceRuleList : System.Collections.CollectionBase
    {
        // Definisce un indexer per essere sicuri di trattare un oggetto di tipo RecurrenceRule.
        public RecurrenceRule this[int index]
        {
            get
            {
                // The cast throws if something other than a RecurrenceRule was stored through the
                // untyped IList interface.
                return ((RecurrenceRule)List[index]);
            }
            set
            {
                List[index] = value;
            }
        }
        
        // Aggiunge una nuova regola di ricorrenza
        public int Add(RecurrenceRule rRule)
        {
            // Returns the index of the appended rule; a null rule throws ArgumentNullException.
            return (List.Add(rRule));
        }
        // Rimuove una regola di ricorrenza
        public void Remove(RecurrenceRule rRule)
        {
            List.Remove(rRule);
        }
        // Inserisce una regola in una posizione voluta
        public void Insert(int index, RecurrenceRule rRule)
        {
            List.Insert(index, rRule);
        }
    }
}
