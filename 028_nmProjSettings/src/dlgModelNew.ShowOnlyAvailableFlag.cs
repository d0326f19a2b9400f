namespace nmProjSettings
{
	public partial class dlgModelNew
	{
		/// <summary>Set while cbShowOnlyAvailable_CheckedChanged runs, so that it is not entered again from its own changes.</summary>
		private bool _bcbShowOnlyAvailable_CheckedChanged;
	}
}
