/*
 * Holds one note row with a name and a text value, both trimmed when the row is built. It returns
 * those values by position, by column name, through the indexer, or as one formatted string.
 */
using System;

namespace Google2u
{
    using UnityEngine;

    [Serializable]
    public class NoteDataRow : IGoogle2uRow
    {
        public string _Name;
        public string _Text;

        /// <summary>
        /// The ID argument is not stored. Calling Trim on a null name or text throws
        /// NullReferenceException.
        /// </summary>
        public NoteDataRow(string __ID, string __Name, string __Text)
        {
            this._Name = __Name.Trim();
            this._Text = __Text.Trim();
        }

        /// <summary>
        /// Length is fixed at 2, matching the indexes 0 and 1 handled below.
        /// </summary>
        public int Length
        {
            get
            {
                return 2;
            }
        }

        public string this[int i]
        {
            get
            {
                return this.GetStringDataByIndex(i);
            }
        }

        public string GetStringDataByIndex(int index)
        {
            string empty = string.Empty;
            // Any index other than 0 or 1 returns an empty string rather than throwing.
            switch (index)
            {
                case 0:
                    empty = this._Name.ToString();
                    break;

                case 1:
                    empty = this._Text.ToString();
                    break;
            }
            return empty;
        }

        public string GetStringData(string colID)
        {
            string empty = string.Empty;
            // Column names must match exactly and case-sensitively, so "name" returns an empty
            // string.
            switch (colID)
            {
                case "Name":
                    empty = this._Name.ToString();
                    break;

                case "Text":
                    empty = this._Text.ToString();
                    break;
            }
            return empty;
        }

        public override string ToString()
        {
            string str = string.Empty;
            // For example, name "A" and text "B" give "{Name : A} {Text : B} ", with a trailing
            // space.
            str = str + "{Name : " + this._Name.ToString() + "} ";
            return (str + "{Text : " + this._Text.ToString() + "} ");
        }
    }
}
