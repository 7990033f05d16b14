namespace SBO.UI
{
    /// <summary>
    /// A message box button: the number the client's MessageBox takes as default button and
    /// returns for the pressed one (1, 2 or 3; 0 when none). The spellings used by the parts share
    /// these numbers.
    /// </summary>
    public enum MessageBoxButton
    {
        None = 0,
        button0 = None,

        Button1 = 1,
        First = Button1, One = Button1, MessageBoxButton_1 = Button1, Button_1 = Button1, button1 = Button1,
        MessageBoxButton1 = Button1, BUTTON1 = Button1,

        Button2 = 2,
        Second = Button2, Two = Button2, MessageBoxButton_2 = Button2, Button_2 = Button2, button2 = Button2,
        MessageBoxButton2 = Button2, BUTTON2 = Button2,

        Button3 = 3,
        Third = Button3, Three = Button3, MessageBoxButton3 = Button3, button3 = Button3, BUTTON3 = Button3,
    }
}
