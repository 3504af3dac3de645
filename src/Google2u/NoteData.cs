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

        public List<NoteDataRow> Rows = new List<NoteDataRow>();

        public static NoteData Instance { get; } = new NoteData();

        NoteData()
        {
            Rows.Add(new NoteDataRow("NOTE_01", "Note 01", "Text of note 01."));
            Rows.Add(new NoteDataRow("NOTE_02", "Note 02", "Text of note 02."));
            Rows.Add(new NoteDataRow("NOTE_03", "Note 03", "Text of note 03."));
        }

        public NoteDataRow GetRow(rowIds rowID)
        {
            return Rows[(int)rowID];
        }
    }
}
