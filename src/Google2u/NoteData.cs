/*
 * Holds three fixed note rows in one static instance, built when the class is first used and read
 * through Instance and GetRow.
 */
using System.Collections.Generic;

namespace Google2u
{
    /// <summary>
    /// The notes sheet: one NoteDataRow per row id.
    /// </summary>
    public sealed class NoteData
    {
        public enum rowIds
        {
            NOTE_01,
            NOTE_02,
            NOTE_03
        }

        private static NoteData instance = new NoteData();
        private List<NoteDataRow> rows = new List<NoteDataRow>();

        NoteData()
        {
            this.rows.Add(new NoteDataRow("NOTE_01", "Note 01", "Text of note 01."));
            this.rows.Add(new NoteDataRow("NOTE_02", "Note 02", "Text of note 02."));
            this.rows.Add(new NoteDataRow("NOTE_03", "Note 03", "Text of note 03."));
        }

        public static NoteData Instance
        {
            get
            {
                return instance;
            }
        }

        public NoteDataRow GetRow(rowIds rowID)
        {
            // The enum value is the list index, for example NOTE_02 gives 1 and so the second row;
            // rows must be added in the enum's order.
            return this.rows[(int)rowID];
        }
    }
}
