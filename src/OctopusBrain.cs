namespace OctopusBrain
{
}
