namespace RemoteCalendars.ICalGenerator
{
    /// <summary>
    /// Lista degli allarmi.
    /// Questa classe è stata introdotta per rendere più snella la creazione di allarmi, specie se multipli.
    /// </summary>
    public class AlarmList : System.Collections.CollectionBase
    {
        // Definisce un indexer per essere sicuri di trattare un oggetto di tipo AlarmComponent.
        public AlarmComponent this[int index]
        {
            get
            {
                // This cast fails for objects added through the untyped IList instead of these
                // typed methods.
                return ((AlarmComponent)List[index]);
            }
            set
            {
                List[index] = value;
            }
        }
        
        // Aggiunge un allarme alla lista
        public int Add(AlarmComponent alarm)
        {
            return (List.Add(alarm));
        }
        // Rimuove un allarme dalla lista
        public void Remove(AlarmComponent alarm)
        {
            // Only the first equal alarm is removed; an alarm not in the list throws
            // ArgumentException.
            List.Remove(alarm);
        }
        // Inserisce un allarme in una posizione voluta dalla lista
        public void Insert(int index, AlarmComponent alarm)
        {
            // The index may range from 0 to Count, and Count appends at the end.
            List.Insert(index, alarm);
        }
    }
}
