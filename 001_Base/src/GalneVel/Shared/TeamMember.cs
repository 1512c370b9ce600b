/*
 * Defines the team member record as a sqlite-net table row, keyed by Id and carrying a
 * HistoryCounter like the promo and standing records.
 */
using System;
using Newtonsoft.Json;
using SQLite;

namespace GalneVel.Shared
{
    public class TeamMember
    {
        [PrimaryKey]
        public int Id { get; set; }
        public string HistoryCounter { get; set; }

        [MaxLength(200)]
        public string Name { get; set; }
        public int Number { get; set; }
        public string Logo { get; set; }
        public string TitlePhoto { get; set; }

        /// <summary>
        /// MaxLength sets the declared column size that sqlite-net uses when it creates the table.
        /// </summary>
        [MaxLength(3000)]
        public string Photos { get; set; }
        public int Type { get; set; }
        public DateTime BirthDate { get; set; }
        public int Height { get; set; }
        public string Nationality { get; set; }

        [MaxLength(400)]
        public string BiographyUrl { get; set; }
    }
}
