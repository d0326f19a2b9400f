namespace nmChart
{
	// delegate for updating Interation status
	public delegate void IterationModelStatusDelegate(int iModelID, object additionalInfo);
}
