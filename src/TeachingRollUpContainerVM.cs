/*
 * Lazily created singleton container menu for the roll-up page, based on HomeMenuBaseVM, that
 * makes itself TeachingRollUpVM's parent menu.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace DalviTra
{
    public class TeachingRollUpContainerVM : HomeMenuBaseVM
    {
        protected static TeachingRollUpContainerVM _instance;

        public static TeachingRollUpContainerVM Instance
        {
            get
            {
                return _instance ?? (_instance = new TeachingRollUpContainerVM());
            }
        }
        public TeachingRollUpContainerVM()
        {
            // A direct construction overwrites the stored instance, so Instance returns the newest
            // object.
            _instance = this;
            TeachingRollUpVM.Instance.ParentMenu = this;                     
        }
    }
}
