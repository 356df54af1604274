using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Serialization;

namespace QuareTix.GeODin.StructureClasses
{
    public class GeODinMeasurement
    {
        #region GeODin
        /// <summary>
        /// Cutom built GeODin Measurement
        /// </summary>

        [XmlAttribute]
        public string DATTYPE { get; set; }

        [XmlElement("MeasurementRow")]
        public List<GeODinMeasurementRow> GeODinMeasurementTable { get; set; }

        public GeODinMeasurement()
        {
            //Init List to Empty List
            this.GeODinMeasurementTable = new List<GeODinMeasurementRow>();
        }
        #endregion

        /// <summary>
        /// Status of the content - if one single row isn't filled with unchanged information
        /// return Changed
        /// </summary>
        #region Ignore Properties
        [XmlIgnore, JsonIgnore]
        public ImportStatus Status
        {
            get
            {
                // Each distinct row status counts once, so two rows that differ in status already
                // make the measurement Changed.
                var statusValues = GeODinMeasurementTable.Select(x => x.Status).Distinct().ToList();

                // A single Changed row, or any mix of statuses, makes the whole measurement
                // Changed.
                if (statusValues.Contains(ImportStatus.Changed) || statusValues.Count > 1)
                    return ImportStatus.Changed;

                // Here at most one status is left; with no rows the list is empty, so an empty
                // measurement reports Unchanged.
                if (statusValues.Contains(ImportStatus.Deleted))
                    return ImportStatus.Deleted;

                if (statusValues.Contains(ImportStatus.New))
                    return ImportStatus.New;

                return ImportStatus.Unchanged;
            }
        }
        #endregion

        /// <summary>
        /// Merges / Overwrites Measurement in a new edition( eg. revision, work copy etc.) of GeODinObject
        /// </summary>
        /// <param name="Measurement">new Measurement content</param>
        public void UpdateMeasurement(GeODinMeasurement Measurement)
        {
            foreach (var newRow in Measurement.GeODinMeasurementTable)
            {
                // Matching is by field values, so a new row that equals an existing one is not
                // added twice.
                var existingRow = FindMatchingRow(newRow);

                if (existingRow == null)
                {
                    GeODinMeasurementTable.Add(newRow);
                    continue;
                }

                if (newRow.Status != ImportStatus.Unchanged)
                    UpdateMatchingRow(existingRow, newRow);
            }
        }

        /// <summary>
        /// Returns the first existing row whose fields hold every field value of the new row, or
        /// null.
        /// </summary>
        private GeODinMeasurementRow FindMatchingRow(GeODinMeasurementRow newRow)
        {
            return GeODinMeasurementTable.FirstOrDefault(r => RowsMatch(r, newRow));
        }

        /// <summary>
        /// Only the new row's fields are compared, so an existing row with extra fields still
        /// matches.
        /// </summary>
        private bool RowsMatch(GeODinMeasurementRow existingRow, GeODinMeasurementRow newRow)
        {
            return newRow.GeneralData.All(f => FieldMatches(existingRow, f));
        }

        /// <summary>
        /// Values are compared as text, so 1 and "1" count as equal, and a field the existing row
        /// lacks never matches.
        /// </summary>
        private bool FieldMatches(GeODinMeasurementRow existingRow, GeODinGeneralDataField field)
        {
            // Skip SMPID as it is auto-incremented
            if (field.FieldName.Equals("SMPID", StringComparison.OrdinalIgnoreCase))
                return true;

            return existingRow.Contains(field.FieldName) &&
                   string.Equals(Convert.ToString(field.FieldValue), Convert.ToString(existingRow.GetValue(field.FieldName)));
        }

        /// <summary>
        /// Copies the SMPID over only when the existing row has none, then marks every field of the
        /// existing row as Unchanged.
        /// </summary>
        private void UpdateMatchingRow(GeODinMeasurementRow existingRow, GeODinMeasurementRow newRow)
        {
            if (!existingRow.Contains("SMPID") && newRow.Contains("SMPID"))
                existingRow.AddColumn("SMPID", newRow.GetValue("SMPID"));

            existingRow.GeneralData.ForEach(f => f.FieldStatus = ImportStatus.Unchanged);
        }

        #region Dispose / Finalize                
        /// <summary>
        /// Only clears the row list; the class holds no unmanaged resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                this.GeODinMeasurementTable.Clear();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
