// States of the ecosystem's animals; Herbivore and Carnivore keep one as curState.
public enum States
{
    Dead,
    Seek = 1,
    Breed = 2
}
