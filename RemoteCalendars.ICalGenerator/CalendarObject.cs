using System;

namespace RemoteCalendars.ICalGenerator
{
    /// <summary>
    /// Oggetto principale iCalendar.
    /// Rappresenta l'intero file iCalendar, con i suoi componenti di tipo eventi, allarmi, timezone, diari e ToDo list.
    /// </summary>
    public class CalendarObject : System.Collections.CollectionBase
    {
        #region Private Members
        // Rappresenta la versione utilizzata
        private readonly string _version;
        // Definisce le modalità di invio della richiesta generata
        private string _method;
        // Identificativo del prodotto
        private readonly string _prodId;
        #endregion

        #region Public Properties
        public string Version
        {
            get
            {
                return _version;
            }
        }
        public string ProdId
        {
            get
            {
                return _prodId;
            }
        }
        public string Method
        {
            get
            {
                return _method;
            }
            set
            {
                // There is no check here, so any string, including null, replaces the method.
                _method = value;
            }
        }
        #endregion

        #region Costruttore
        public CalendarObject(string prodId, string version)
        {
            // Only null is rejected, so empty strings pass. Neither value can change afterwards
            // because there are no setters.
            if (((prodId == null) || (version == null)))
            {
                throw new System.ArgumentException("Il product identifier e la versione sono parametri necessari, diversi da null!");
            }
            this._prodId = prodId;
            this._version = version;
            // This is the default send method. Callers can override it through Method.
            this._method = "PUBLISH";
        }
        #endregion

        #region Collection's Calendar Component Methods
        // Definisce un nuovo componente calendario
        public ICalendarComponent this[int index]
        {
            // Components keep their list order, and Insert lets a caller place one ahead of the
            // others.
            get { return ((ICalendarComponent)List[index]); }
            set { List[index] = value; }
        }

        // Aggiunge il componente alla lista
        public int Add(ICalendarComponent iCalendarComponent)
        {
            return List.Add(iCalendarComponent);
        }

        // Rimuove il componente dalla lista
        public void Remove(ICalendarComponent iCalendarComponent)
        {
            List.Remove(iCalendarComponent);
        }

        // Inserisce in una posizione voluta
        public void Insert(int index, ICalendarComponent iCalendarComponent)
        {
            List.Insert(index, iCalendarComponent);
        }
        #endregion

        // Consegna l'oggetto iCalendar al visitor che ne produce la descrizione
        public void ritornaDocumento(Visitor v)
        {
            // The visitor receives the calendar itself, so it sees the properties and components
            // as they stand at this call.
            v.visitCalendar(this);
        }

    }
}
