/*
 * Three seagull states: perched, flying or pecking.
 */
namespace Vacation
{
    public enum ESeagullState { Perched, Flying, Pecking };
}
