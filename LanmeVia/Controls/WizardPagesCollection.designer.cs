namespace LanmeVia.Controls
{
    using System.Collections;

    public class WizardPagesCollection : CollectionBase 
    {
        private Wizard owner;

        internal WizardPagesCollection(Wizard owner) 
        {
            this.owner = owner;
        }

        public WizardPage this[int index]
        {
            get { return (WizardPage) List[index]; }
            set { List[index] = value; }
        }

        public int Add(WizardPage value) {
           return List.Add(value);
        }

        public void AddRange(WizardPage[] pages)
        {
            foreach (WizardPage page in pages)
            {
                Add(page);
            }
        }

        public int IndexOf(WizardPage value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, WizardPage value)
        {
            List.Insert(index, value);
        }

        public void Remove(WizardPage value)
        {
            List.Remove(value);
        }

        public bool Contains(WizardPage value)
        {
            return List.Contains(value);
        }

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            owner.SelectedIndex = index;
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            if (owner.SelectedIndex == index)
            {
                if (index < InnerList.Count) { owner.SelectedIndex = index; }
                else { owner.SelectedIndex = InnerList.Count - 1; }
            }
        }
    }
}
