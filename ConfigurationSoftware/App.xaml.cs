using System.Windows;

namespace ConfigurationSoftware
{
    public partial class App : Application
    {
    }
}
