// Stand-in for the missing ConstantRenderNE class: its constants are hidden strings (view-state keys), which stay
// hidden, so each constant holds its own name unchanged.
namespace Janus.Web.GridEX
{
	internal static class ConstantRenderNE
	{
		internal const string m_encodingph = "m_encodingph";
		internal const string m_adb = "m_adb";
		internal const string m_adc = "m_adc";
		internal const string m_add = "m_add";
		internal const string m_adg = "m_adg";
		internal const string m_adh = "m_adh";
		internal const string m_adi = "m_adi";
		internal const string m_adj = "m_adj";
		internal const string m_adk = "m_adk";
		internal const string m_adl = "m_adl";
		internal const string m_adm = "m_adm";
		internal const string m_adn = "m_adn";
		internal const string m_ale = "m_ale";
		internal const string m_alj = "m_alj";
		internal const string m_bbg = "m_bbg";
		internal const string m_bbh = "m_bbh";
		internal const string m_bbi = "m_bbi";
		internal const string m_cfg = "m_cfg";
		internal const string m_cfga = "m_cfga";
		internal const string m_cfh = "m_cfh";
		internal const string m_cfi = "m_cfi";
		internal const string m_cfk = "m_cfk";
		internal const string m_cfl = "m_cfl";
		internal const string m_cfm = "m_cfm";
		internal const string m_cfn = "m_cfn";
		internal const string m_cfp = "m_cfp";
		internal const string m_cfq = "m_cfq";
		internal const string m_from = "m_from";
	}
}
