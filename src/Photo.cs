/*
 * Photo record stored in SQLite. It has a local auto-increment id, an optional server id, and a
 * TicketNumber linking it to a ticket. Sync state is kept in the SyncInfoId and SyncStatus
 * columns, while the Sync object itself is ignored by the table mapping.
 */
using SQLite;
using System;

namespace WeighbridgeModule.Model
{
    [Serializable]
    class Photo
    {
        string m_fileName;
        /// <summary>
        /// Captured in UTC when the instance is constructed. GenerationTimeUTC has no setter.
        /// </summary>
        DateTime m_generationTimeUTC = DateTime.UtcNow;// Time generated.

        public Photo()
        {
            // Every new photo starts with its own SyncInfo object.
            this.Sync = new SyncInfo();
        }

        /// <summary>
        /// Local ID.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        public string IdFromServer { get; set; }

        /// <summary>
        /// FK. to Ticket. 
        /// </summary>
        public string TicketNumber { get; set; }

        public bool Deleted { get; set; }

        [Ignore]
        public SyncInfo Sync { get; set; }

        public int SyncInfoId { get; set; }

        public SyncStatus SyncStatus { get; set; }
        /** Time this was generated. */
        public DateTime GenerationTimeUTC
        {
            get
            {
                return m_generationTimeUTC;
            }
        }

        /** Filename with extension. */
        [Unique]
        public string FileName
        {
            get
            {
                return m_fileName;
            }
            set
            {
                m_fileName = value;
            }
        }

        public string Description { get; set; }

        public string DownloadLink { get; set; }

        /// <summary>
        /// not saved.
        /// </summary>
        [Ignore]
        public bool IsDownloading { get; set; }
    }
}
