namespace Pathfiner
{
}
