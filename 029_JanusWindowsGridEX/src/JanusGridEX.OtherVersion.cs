namespace Janus.Windows.GridEX.EditControls
{
    internal delegate void EditControlNotifyEventHandler(object sender, JNSEZ e);
}
