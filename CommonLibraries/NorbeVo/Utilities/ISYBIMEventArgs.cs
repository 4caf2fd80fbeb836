using System;
using CommonLibraries.NorbeVo.IFCModel;

namespace CommonLibraries.NorbeVo.Utilities
{
    /// <summary>
    /// Sent by the model view when its selection changes: the selected post, its id and the text
    /// that describes it. The text-only constructor (a konto or nothing selected) leaves post null
    /// and PostID 0.
    /// </summary>
    public class ISYBIMEventArgs : EventArgs
    {
        public IFCPost post;
        public int PostID;
        public string PostText;

        public ISYBIMEventArgs(IFCPost post_in, int PostID_in, string PostText_in)
        {
            post = post_in;
            PostID = PostID_in;
            PostText = PostText_in;
        }

        public ISYBIMEventArgs(string PostText_in)
        {
            PostText = PostText_in;
        }
    }
}
