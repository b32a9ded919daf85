/*
 * Lazily created singleton container menu for the AI teaching page, based on HomeMenuBaseVM, that
 * makes itself AITeachingVM's parent menu.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace DalviTra
{
    public class TeachingAITeachingContainerVM : HomeMenuBaseVM
    {
        protected static TeachingAITeachingContainerVM _instance;

        public static TeachingAITeachingContainerVM Instance
        {
            get
            {
                return _instance ?? (_instance = new TeachingAITeachingContainerVM());
            }
        }
        public TeachingAITeachingContainerVM()
        {
           
            // A direct construction replaces the stored instance, so Instance then returns the
            // newest object.
            _instance = this;
            AITeachingVM.Instance.ParentMenu = this;            
        }
    }
}
