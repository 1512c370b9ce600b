/*
 * Plain record for one advert, stored through SQLite with Id as its primary key; every other
 * property is an unconstrained get/set column, and the empty constructor lets the mapper create
 * instances.
 */
using System;
using SQLite;

namespace GalneVel.Shared
{
    public class Advert
    {
        /// <summary>
        /// Rows are matched by Id, so two adverts sharing one Id cannot both be stored.
        /// </summary>
        [PrimaryKey]
        public int Id { get; set; }
        public string HistoryCounter { get; set; }
        public DateTime Date { get; set; }
        public int Type { get; set; }
        public string Photo { get; set; }
        public string Url { get; set; }
        public string ButtonText { get; set; }
        public string InfoText { get; set; }
        public int UsesCountInterval { get; set; }
        public string AppUrlScheme { get; set; }
        public int DeviceType { get; set; }
        public int ListFirstPosition { get; set; }
        public int ListPositionInterval { get; set; }
        public string MoPubAdUnitId { get; set; }

        public Advert()
        {
        }
    }
}
