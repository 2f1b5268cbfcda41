/*
 * Keeps one completed safety inspection, tagged with month, year, date and inspector, as a row of
 * the CompletedSafetyInspections SQLite table keyed by its sync identifier text.
 */
using SQLite;
using System;

namespace PortalApp.Models
{
    [Table("CompletedSafetyInspections")]
    public class CompletedSafetyInspection : SyncObject
    {
        #region Properties
        public int Id { get; set; }
        public int InspectionMonth { get; set; }
        public int InspectionYear { get; set; }
        public DateTime InspectionDate { get; set; }
        public string InspectedBy { get; set; }
        public bool Completed { get; set; }
        #endregion // Properties

        #region SQLite
        /// <summary>
        /// Hides the inherited Guid SyncId so SQLite can key on its string form; the setter uses
        /// Guid.Parse, which throws on null or malformed text.
        /// </summary>
        [PrimaryKey]
        public new string SyncId
        {
            get => base.SyncId.ToString();
            set => base.SyncId = Guid.Parse(value);
        }
        #endregion // SQLite
    }
}
