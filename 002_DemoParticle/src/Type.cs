// Kinds of entity that GameManager.instantiateEntity makes.
public enum Type
{
    Plant,
    Herbivore,
    Carnivore
}
