/*
 * Chooses a display template for a project from the number of entries on its first selection page,
 * and uses the tiny template for any item that is not a project. On each selection it also gives
 * the project a ReassignTemplate action, which the project can call to make its presenter pick a
 * template again.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Shared.DApp.Generic;

namespace GARDENOR.Starter.UI.Helpers
{
    public class JalleMexTemplateSelector : DataTemplateSelector
    {
        public DataTemplate CreoProjectTemplate { get; set; }
        public DataTemplate CreoProjectTemplateLarge { get; set; }
        public DataTemplate CreoProjectTemplateMagnum { get; set; }
        public DataTemplate CreoProjectTemplateSmall { get; set; }
        public DataTemplate CreoProjectTemplateTiny { get; set; }
        public DataTemplate CreoProjectTemplateXLarge { get; set; }
        public DataTemplate CreoProjectTemplateXxLarge { get; set; }
        public DataTemplate StandardProjectTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is IGTGenericProject gtgProject)
            {
                gtgProject.ReassignTemplate = () =>
                {
                    // The cast assumes the container is a ContentPresenter, and it throws when the
                    // action runs with any other container.
                    ContentPresenter presenter = (ContentPresenter)container;
                    // Assigning the same selector again would leave the property unchanged, so
                    // clearing it first forces the presenter to call SelectTemplate again.
                    presenter.ContentTemplateSelector = null;
                    presenter.ContentTemplateSelector = this;
                };
                return ChooseCreoTemplate(gtgProject);
            }
            return CreoProjectTemplateTiny;
        }

        private DataTemplate ChooseCreoTemplate(IGTGenericProject item)
        {
            List<List<object>> selectionPages = item.GetSelectionPages();

            // Ranges for the first page count: 0 or no pages gives Tiny, 1–2 Small, 3–4 the
            // default, 5–6 XLarge, 7–8 XxLarge, and 9 or more Magnum; for example, 5 entries gives
            // XLarge.
            if (selectionPages.Count == 0 || selectionPages[0].Count == 0)
            {
                return CreoProjectTemplateTiny;
            }

            if (selectionPages[0].Count <= 2)
            {
                return CreoProjectTemplateSmall;
            }

            if (selectionPages[0].Count <= 4)
            {
                return CreoProjectTemplate;
            }

            if (selectionPages[0].Count <= 6)
            {
                return CreoProjectTemplateXLarge;
            }

            if (selectionPages[0].Count <= 8)
            {
                return CreoProjectTemplateXxLarge;
            }

            return CreoProjectTemplateMagnum;
        }
    }
}
