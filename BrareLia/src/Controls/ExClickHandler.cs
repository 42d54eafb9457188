namespace BrareLia.Controls
{
    public delegate void ExClickHandler(object sender, bool isClosed);
}
