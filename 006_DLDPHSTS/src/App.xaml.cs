using System.Windows;

namespace DLDPHSTS
{
    public partial class App : Application
    {
    }
}
