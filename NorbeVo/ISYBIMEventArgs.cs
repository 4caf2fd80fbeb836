/*
 * Event data for a selection change: the selected post, its ID and descriptive text, or only the
 * text when no single post applies.
 */
using System;

namespace NorbeVo
{
    public class ISYBIMEventArgs : EventArgs
    {
        public IFCPost post;
        public int PostID;
        public string PostText;

        public ISYBIMEventArgs(IFCPost post_in,int PostID_in,string PostText_in)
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
