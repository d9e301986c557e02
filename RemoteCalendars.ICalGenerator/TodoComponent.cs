namespace RemoteCalendars.ICalGenerator
{
    using System;

    /// <summary>
    /// Componente di un calendario rappresentante un evento da eseguire
    /// Al momento sono supportate alcune funzionalità, ma non tutte le potenzialità del TodoComponent
    /// </summary>
    public class TodoComponent : ICalendarComponent
    {
        private readonly String _uid; //univoco e obbligatorio
        /// <summary>
        /// DateTime.MinValue stands for an absent DTSTART, so a real start equal to MinValue cannot
        /// be told apart from no start.
        /// </summary>
        private DateTime _dateTimeStart = DateTime.MinValue; // DTSTART, di default non esiste start
        /// <summary>
        /// Likewise MinValue marks an absent DUE; consumers must compare against MinValue rather
        /// than test for null.
        /// </summary>
        private DateTime _due = DateTime.MinValue; // NOTA: DUE non esiste in outlook 2007 e in google calendar
        private SummaryObject _summary; // opzionale
        private DescriptionObject _description; // opzionale
        private RecurrenceRuleList _rRules;

        // id univoci
        private static int _nextId=1; // 0 non valido

        /// <summary>
        /// Riporta l'identificatore dei TodoComponent a 1;
        /// da usarsi SOLO dopo che tutti gli oggetti sono stati eliminati
        /// </summary>
        public static void ResetId()
        {
            // Calling this while earlier components are still alive lets new components repeat
            // their UIDs.
            _nextId = 1;
        }
        
        /// <summary>
        /// Identificatore univoco
        /// </summary>
        public String UId
        {get { return _uid; } }

        /// <summary>
        /// DTSTART
        /// </summary>
        public DateTime DateTimeStart
        {
            get { return _dateTimeStart; }
            set { _dateTimeStart = value; }
        }

        /// <summary>
        /// DUE
        /// </summary>
        public DateTime Due
        {
            get { return _due; } 
            set { _due = value; }
        }

        /// <summary>
        /// SUMMARY
        /// </summary>
        public SummaryObject Summary
        {
            get { return _summary; }
            set { _summary = value; }
        }

        /// <summary>
        /// DESCRIPTION
        /// </summary>
        public DescriptionObject Description
        {
            get { return _description; }
            set { _description = value; }
        }
        
        /// <summary>
        /// Al momento, ripetizioni RRULE
        /// </summary>
        public RecurrenceRuleList RecurrenceRuleList
        {
            get
            {
                return _rRules;
            }
        }

        /// <summary>
        /// Costruttore di default, non necessita di parametri.
        /// Prende un id e crea una lista di regole per le ripetizioni
        /// </summary>
        public TodoComponent()
        {
            // Post-increment hands out the current value, then advances it: the first component
            // gets "1", the next "2". The increment is not thread-safe.
            _uid = Convert.ToString(_nextId++); // prendo e incremento l'id
            // The rule list always exists, so callers can add rules without a null check; there is
            // no setter to replace it.
            _rRules = new RecurrenceRuleList();
        }

        /// <summary>
        /// Per visitare la struttura
        /// </summary>
        /// <param name="v">visitor</param>
        public void Accept(Visitor v)
        {
            // Double dispatch: the visitor receives the concrete type, so a validator needs no
            // type checks.
            v.visitTodoComponent(this);
        }
    }
}
