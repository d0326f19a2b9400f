using nmProjInfo;
using nmShared;

namespace nmGraphs
{
	public partial class nmGraphCtl
	{
		/// <summary>
		/// As SetPrjInfo(picInfo, withSinthetics), with the synthetic columns taken from the given task
		/// (null: the project's shared synchronized task).
		/// </summary>
		public void SetPrjInfo( nmProjInfoCls picInfo, bool withSinthetics, nmTaskInfo task )
		{
			object[] arrParamNames = nmProjGridHelper.GetParamNames(picInfo, true, true, withSinthetics, task);
			if (null == arrParamNames)
				return;
			GraphParam[] gp = new GraphParam[arrParamNames.Length + 1];
			gp[0].Name = nmMUI.nmMUISupport.nmGraphCtlNCall;
			gp[0].ArrIndex = 0;
			for ( int i = 0; i < arrParamNames.Length; i++ )
			{
				gp[i+1].Name = arrParamNames[i].ToString();
				gp[i+1].ArrIndex = i + 1;
			}
			SetPrjInfo( picInfo, gp );
		}
	}
}
