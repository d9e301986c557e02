namespace RemoteCalendars.ICalGenerator
{
    using System;

    /// <summary>
    /// Informazioni testuali appositamente formattate
    /// </summary>
    public class DescriptionObject
    {
        /// <summary>
        /// The text is never null once constructed, because the constructor routes through the
        /// Description setter, which rejects null; an empty string is still accepted.
        /// </summary>
        private String _description;
        private Uri _alterRep = null; //opzionale, di default non esistente

        /// <summary>
        /// Uri che indica una rappresentazione alternativa della descrizione. Di default è null.
        /// </summary>
        public Uri AlternativeRepresentation
        {
            get { return _alterRep; }
            set { _alterRep = value; }
        }

        /// <summary>
        /// Titolo testuale
        /// </summary>
        public String Description
        {
            get { return _description; }
            set
            {
                // Only null is rejected here, since the description is the one mandatory value of
                // this object; the URI may stay null.
                if (value == null) 
                    throw new ArgumentException("Description==null.E' l'unico parametro obbligatorio");
                _description = value;
            }
        }

        /// <summary>
        /// Costruttore su un oggetto descrittivo
        /// </summary>
        /// <param name="description"></param>
        public DescriptionObject(String description)
        {
            Description = description;
        }
    }
}
