// Stand-in for Opencoding's Console (in-game debug console): marks a method as a console command
// named after the method.
using System;

namespace Opencoding.CommandHandlerSystem
{
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandHandlerAttribute : Attribute
    {
    }
}
