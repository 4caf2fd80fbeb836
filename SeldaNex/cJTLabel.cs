/*
 * Label whose height follows its text, and which formats its prompt only once.
 */
using System;


namespace SeldaNex
{
    /// <summary>
    /// Summary description for cJTLabel.
    /// </summary>
    public class cJTLabel : DevExpress.XtraEditors.LabelControl
    {
        public string PromptText
        {
            get { return sprompt; }
            // Only the first assignment counts: "Name" becomes "Name:", and text ending in "?" or
            // ":" is kept as it is. Later values are ignored and the stored prompt is reapplied.
            set
            {
                if (sprompt.Length > 0)
                    Text = sprompt;
                else
                {
                    if (value.Length > 0 && value.Substring(value.Length - 1) == "?")
                        Text = value;
                    else
                    {
                        if (value.EndsWith(":"))
                            Text = value ;
                        else 
                            Text = value + ":";

                    }

                }
                sprompt = Text ;
            }
        }
        string sprompt = "";
        public cJTLabel()
        {

            base.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;

        }
    }
}
