/*
 * Declares the WPF application class; its empty constructor adds no setup of its own.
 */
using System.Windows;

namespace Galvalix;
/// <summary>
/// 处理应用程序级别行为的Application类
/// </summary>
public partial class App : Application
{
    public App()
    {
    }
}
