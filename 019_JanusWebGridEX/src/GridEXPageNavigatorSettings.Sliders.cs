namespace Janus.Web.GridEX
{
	using System.Collections;
	using System.Text;

	// The slider panels' client script lists, moved whole out of GridEXPageNavigatorSettings.cs: nothing calls
	// them and the slider members they read are declared nowhere.
	public partial class GridEXPageNavigatorSettings
	{
        internal string GetSentinels()
        {
            // lista de sentinels

            ArrayList sliders = this.GetSettedTypePageNavigatorPanels(typeof(GridEXPageNavigatorPageSelectorSliderPanel));

            if (sliders != null && sliders.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < sliders.Count; i++)
                {
                    GridEXPageNavigatorPageSelectorSliderPanel pageselector = sliders[i] as GridEXPageNavigatorPageSelectorSliderPanel;

                    if (pageselector.Visible)
                    {
                        if (i > 0)
                            sb.Append(",");

                        int index = pageselector.Index;
                        if (index == -1)
                        {
                            index = 0;
                        }
                        sb.AppendFormat("[{0},Type{1},Duration{1},Amount{1}]", index, pageselector.InternalClientTypeAsString, pageselector.InternalClientDurationAsString, pageselector.InternalClientAmountAsString);
                    }
                }

                return sb.ToString();
            }
            return string.Empty;
        }

        internal string GetClientTemplates()
        {
            ArrayList sliders = this.GetSettedTypePageNavigatorPanels(typeof(GridEXPageNavigatorPageSelectorSliderPanel));

            if (sliders != null && sliders.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < sliders.Count; i++)
                {
                    GridEXPageNavigatorPageSelectorSliderPanel pageselector = sliders[i] as GridEXPageNavigatorPageSelectorSliderPanel;

                    if (pageselector.Visible && pageselector.ClientSideTemplate != null)
                    {
                        if (i > 0)
                            sb.Append(",");

                        int index = pageselector.Index;
                        if (index == -1)
                        {
                            index = 0;
                        }

                        sb.AppendFormat("[{0},{1}]", index, this._gridEX.GetRegisteredServerMethodPos(pageselector.GetId()));
                    }
                }

                return sb.ToString();
            }
            return string.Empty;
        }
	}
}
