///pet or monster information
public class PetInformation:PetAttribute{
	
}
