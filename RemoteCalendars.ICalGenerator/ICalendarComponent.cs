namespace RemoteCalendars.ICalGenerator
{
    /// <summary>
    /// Interfaccia che permette la visitazione con il Visitor a scopo di validazione
    /// </summary>
    public interface ICalendarComponent
    {
        /// <summary>
        /// per il Pattern Visitor
        /// </summary>
        /// <param name="v">Visitor</param>
        void Accept(Visitor v);
    }

    /// <summary>
    /// Si è scelto di non mettere questo codice in ogni componente o nel calendario perché non vi è legame "significativo"
    /// in quanto tale. Questa classe permette di validare la struttura del file di output utilizzando una visita
    /// Si è scelto di accettare stateless object modification (in pratica modifiche agli elementi)
    /// Sono definiti 4 Visit perché sono i soli componenti andare a visitare.
    /// Non è necessario completare anche gli altri componenti (summary, dateTimeStart, desciription,...)
    /// perché sono parte del riconoscimento di questi 4 componenti.
    /// </summary>
    public interface Visitor
    {
        /// <summary>
        /// Only these four component types are visited; nested values such as summary or
        /// description are checked inside their owner's visit.
        /// </summary>
        void visitCalendar(CalendarObject calendarObject);
        void visitEventComponent(EventComponent eventComponent);
        void visitDisplayAlarmComponent(DisplayAlarmComponent alarmComponent);
        void visitTodoComponent(TodoComponent todoComponent);
    }
}
