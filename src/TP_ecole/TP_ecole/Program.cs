/*
 * Runs a console enrollment wizard. It collects parents, then a student whose school, building and
 * class are picked from database lists, then optional restrictions (Pai) and services. It shows a
 * recap and, on confirmation, saves everything through the model classes. All collected data lives
 * in the static fields, which every step shares. Each step moves on by calling the next one
 * directly, so the stack grows through Main, ParentListAdd, StudentAdd, PaiListAdd,
 * ServicesListAdd, RecapAdd and LinkAndCreateBdd. Going back for another parent, a rejected recap
 * or a sibling is another nested call.
 */
using System;
using System.Collections.Generic;
using Utils;
using TP_ecole.Model;

namespace TP_ecole
{
    static class Program
    {
        /// <summary>
        /// The student being enrolled. StudentAdd fills its fields, and a sibling refills this same
        /// object; only a rejected recap replaces it.
        /// </summary>
        private static Student _student = new Student();
        /// <summary>
        /// These three lists hold the menu data for the school, building and class choices.
        /// StudentAdd replaces them before showing each menu.
        /// </summary>
        private static List<Building> _buildingList = new List<Building>();
        private static List<Classe> _classList = new List<Classe>();
        private static List<School> _schoolList = new List<School>();
        /// <summary>
        /// Restrictions for the current student only. They are cleared before a sibling, because
        /// LinkAndCreateBdd inserts every entry.
        /// </summary>
        private static List<Pai> _paiList = new List<Pai>();
        /// <summary>
        /// Services chosen for the current student; cleared together with _paiList before a sibling
        /// is entered.
        /// </summary>
        private static List<Service> _serviceList = new List<Service>();
        /// <summary>
        /// Kept across siblings so that LinkAndCreateBdd binds the same parents to each student. It
        /// is emptied only when the recap is rejected.
        /// </summary>
        private static List<Parent> _parentList = new List<Parent>();


        /// <summary>
        /// Reads one parent into _parentList, then hands control on: choice 1 calls this method
        /// again for another parent, and choice 2 calls StudentAdd. The outer loop always ends
        /// after one pass, so extra parents come only from the recursive call. This method returns
        /// only after the whole nested chain has finished.
        /// </summary>
        private static List<Parent> ParentListAdd()
        {
            Console.BackgroundColor = ConsoleColor.White;
            Console.WriteLine("Information parentale");
            bool BoucleEncoursparent = true;
            while (BoucleEncoursparent)
            {
                Parent Parent = new Parent();

                Console.BackgroundColor = ConsoleColor.DarkRed;
                Console.Write("Entrez le prenom du parent : ");
                Parent.Firstname = Console.ReadLine();



                Console.Write("Entrez le nom du parent : ");
                Parent.Lastname = Console.ReadLine();



                bool BoucleParent = true; //boucle pour garantir l'enregistrement d'un type de parent
                while (BoucleParent)
                {
                    Console.WriteLine("Choississez le type de parent :");
                    Console.WriteLine("1 - Pere");
                    Console.WriteLine("2 - Mere");
                    Console.Write("Type du parent choisis : ");
                    string parent = Console.ReadLine(); //récuperation du type de parent
                    // Only the exact strings 1 and 2 end this loop, storing the text Pere or Mere
                    // that AddParent later receives. Any other input pauses and asks again.
                    switch (parent) 
                    {
                        case "1":
                            BoucleParent = false;
                            Parent.Type = "Pere";
                            break;
                        case "2":
                            BoucleParent = false;
                            Parent.Type = "Mere";
                            break;
                        default:
                            CustomConsole.Pause("Mauvais choix taper espace");//si le choix du parent n'est pas un pere ou une mere alors il recommence
                            break;
                    }

                }


                Console.Write("Entrer l'etat civil du parent : ");
                Parent.CivilState = Console.ReadLine();



                Console.Write("Entrer le numero de telephone du parent : ");
                Parent.NumberPhone = Console.ReadLine();

                // enregistrement des donée de parent dans la liste _parentList
                _parentList.Add(Parent); //Ajout des parent dans la liste
                // The parent is already in the list at this point, so it is kept whichever option
                // follows.
                bool BoucleNext = true;
                while(BoucleNext)
                {
                    Console.BackgroundColor = ConsoleColor.DarkBlue;
                    Console.WriteLine("Tapez :");
                    Console.WriteLine("1 - Si vous souhaite ajouter un parent");
                    Console.WriteLine("2 - Pour commencer l'inscription de l'etudiant");
                    Console.Write("Votre choix : ");
                    string choiceNextParent = Console.ReadLine();

                    // Leaving this menu means going deeper into the wizard. Anything other than 1
                    // or 2 pauses and repeats the menu.
                    switch (choiceNextParent)
                    {
                        case "1":
                            BoucleNext = false;
                            ParentListAdd();
                            break;

                        case "2":
                            BoucleNext = false;
                            StudentAdd();
                            break;

                        default:
                            CustomConsole.Pause("Mauvais choix taper espace");
                            break;
                    } 
                }
                BoucleEncoursparent = false;
            }
            return _parentList;
        }

        /// <summary>
        /// Collects the student's details and placement into _student, narrowing the choices step
        /// by step: all schools, then the buildings of the chosen school, then the classes of the
        /// chosen building. The chosen class is loaded into _student.Classe. Option 1 then goes to
        /// PaiListAdd, and option 2 skips to ServicesListAdd.
        /// </summary>
        private static Student StudentAdd()
        {
            bool BoucleEncoursEleve = true;
            while (BoucleEncoursEleve)
            {
                Console.ForegroundColor = ConsoleColor.White;
                Console.BackgroundColor = ConsoleColor.DarkGreen;
                Console.WriteLine("Bienvenue sur le formulaire d'inscription de votre enfant en tant qu'eleve !");

                Console.BackgroundColor = ConsoleColor.DarkBlue;
                Console.WriteLine("Nouvel eleve : ");
              
                Console.BackgroundColor = ConsoleColor.Red;
                Console.Write("Nom : ");
                _student.Lastname = Console.ReadLine();

                Console.Write("Prenom : ");
                _student.Firstname = Console.ReadLine();

                Console.Write("Etat Civil : ");
                _student.CivilState = Console.ReadLine();

                // recupuperation de toute les ecoles afin d'afficher une liste et de permettre l'utilisateur de faire se choix dans celle ci
                using (SchoolModel school = new SchoolModel())
                {
                    _schoolList = school.FindAll();
                }
                Console.WriteLine("Choisissez une ecole : ");
                foreach (School school in _schoolList)
                {
                    Console.WriteLine($"{school.Id} - {school.Name} {school.Adress}");
                }
                Console.Write("Ecole Seletionnee : ");
                // The number typed is an id, not a position in the list: if the menu shows a
                // school as 3, typing 3 selects it. Text that is not a number makes
                // Convert.ToInt32 throw FormatException.
                int schoolChoice = Convert.ToInt32(Console.ReadLine());





                // recupuperation de tout les batiments dans une ecole définie en fonction de l'id entré  le par l'utilisateur
                _buildingList = new List<Building>();
                using (BuildingModel building = new BuildingModel())
                {
                    // Only buildings whose schoolid equals the chosen school id.
                    _buildingList = building.FindBySchool(schoolChoice);
                }
                Console.WriteLine("Choisissez une section : ");
                foreach (Building building in _buildingList)
                {
                    Console.WriteLine($"{building.Id} - {building.Type} : {building.Name}");
                }
                Console.Write("Type d'etablissement : ");
                // Building id typed by the user; it selects the classes shown next.
                int BuildingChoice = Convert.ToInt32(Console.ReadLine());


                //récuperation de toute les classe disponible en fonction du batiment choisi par l'utilisateur
                _classList = new List<Classe>();
                using (ClasseModel classe = new ClasseModel())
                {
                    _classList = classe.FindAllByBuilding(BuildingChoice);
                }
                Console.WriteLine("Choisissez une Classe : ");
                foreach (Classe classe in _classList)
                {
                    Console.WriteLine($"{classe.Id} - {classe.Level}");
                }
                Console.Write("Classe : ");

                // Class id. ClasseModel.FindById returns an empty Classe with Id 0 when no row
                // matches, and that 0 is what LinkAndCreateBdd later passes to AddStudent.
                int chooseClasse = Convert.ToInt32(Console.ReadLine());
                using (ClasseModel classe = new ClasseModel())
                {
                    // Assigned through the setter, so Classid keeps its old value and the Classe
                    // getter will not query again.
                    _student.Classe = classe.FindById(chooseClasse);
                }

                //sauvegarde facultative des restriction liee a la nourriture
                Console.BackgroundColor = ConsoleColor.DarkBlue;
                bool BoucleNext = true;
                while (BoucleNext)
                {
                    Console.WriteLine("Tapez :");
                    Console.WriteLine("1 - Pour preciser des restrictions alimentaire ou autre de l'etudiant");
                    Console.WriteLine("2 - Passer directement a la selection des services");
                    Console.Write("Votre choix : ");
                    string choiceNextStep = Console.ReadLine();

                    // There is no default branch, so any other input just reprints the menu.
                    switch (choiceNextStep)
                    {
                        case "1":
                            BoucleNext = false;
                            PaiListAdd();
                            break;

                        case "2":
                            BoucleNext = false;
                            ServicesListAdd();
                            break;
                    }
                }
                // Only one pass. Entering another student happens through a new call from
                // LinkAndCreateBdd.
                BoucleEncoursEleve = false;
            }
            return _student;
        }


        /// <summary>
        /// Appends restrictions to _paiList, one per pass of the outer loop. Choice 1 keeps that
        /// loop going for another entry. Choice 2 ends it and calls ServicesListAdd, so services
        /// are chosen before this method returns.
        /// </summary>
        private static List<Pai> PaiListAdd()
        {
            Console.WriteLine("information Allergie et restriction Alimentaire"); //affichage d'un message pour indiquer au parent qu'il sont ici afin de rremplir les infomation de retiction de leurs enfant
            bool BoucleEncoursPai = true;
            while (BoucleEncoursPai)
            {
                Pai Pai = new Pai(); //trasformation de la variable pai en objet afin de pouvoir le manipuler plus facilement

                Console.WriteLine("Veuillez preciser le type (allergie, religion, regime particulier) : ");

                Pai.Type = Console.ReadLine();

                Console.WriteLine("Veuillez maintenant preciser le nom du produit a bannir du menu");

                Pai.Name = Console.ReadLine();

                Console.WriteLine("Une fois tout les produit a proscrire entré, taper echap pour poursuivre l'inscription de l'élève");

                // Added before the menu, so the entry is kept even if the user moves straight on.
                _paiList.Add(Pai);
                bool BoucleNext = true;
                while(BoucleNext)
                {
                    Console.BackgroundColor = ConsoleColor.DarkBlue;
                    Console.WriteLine("Tapez :");
                    Console.WriteLine("1 - Si vous souhaitez ajouter un autre type de restriction");
                    Console.WriteLine("2 - Pour selectionner les  inscription au different services proposé");
                    Console.Write("Votre choix : ");
                    string choiceNextStep = Console.ReadLine();

                    switch (choiceNextStep)
                    {
                        case "1":
                            BoucleNext = false;
                            break;

                        case "2":
                            BoucleEncoursPai = false;
                            BoucleNext = false;
                            ServicesListAdd();
                            break;
                    }
                }  
            }
            return _paiList;
        }

        /// <summary>
        /// Each pass reloads the service list, reads one service id, loads that service and appends
        /// it to _serviceList. Choice 1 runs another pass, and choice 2 ends the loop and calls
        /// RecapAdd. Picking the same id twice appends it twice.
        /// </summary>
        private static List<Service> ServicesListAdd()

        {
            bool BoucleEncoursParcours = true;
            while (BoucleEncoursParcours == true)
            {
                Console.WriteLine("Selectionner un service (Vous pouvai a tout moment quitter l'enregistrement de service en appuyant sur echap) :");
                List<Service> ServiceList;
                using (ServiceModel service = new ServiceModel())
                {
                    ServiceList = service.FindAll();
                }

                foreach (Service service in ServiceList)
                {
                    Console.WriteLine($"{service.Id} {service.Type}");
                }
                Console.Write("Votre selection : ");
                // A service id rather than a list position; non-numeric text makes Convert.ToInt32
                // throw FormatException.
                int selectService = Convert.ToInt32(Console.ReadLine());

                Service serviceFind;
                using (ServiceModel service = new ServiceModel())
                {
                    serviceFind = service.FindById(selectService);
                }
                _serviceList.Add(serviceFind);

                Console.BackgroundColor = ConsoleColor.DarkBlue;
                bool BoucleNext = true;
                while(BoucleNext == true)
                {
                    Console.WriteLine("Tapez :");
                    Console.WriteLine("1 - Si vous souhaite ajouter un service");
                    Console.WriteLine("2 - Acceder au recapitulatif de l'inscription");
                    Console.Write("Votre choix : ");
                    string choiceNextStep = Console.ReadLine();

                    switch (choiceNextStep)
                    {
                        case "1":
                            BoucleNext = false;
                            break;

                        case "2":
                            BoucleEncoursParcours = false;
                            BoucleNext = false;
                            RecapAdd();
                            break;
                    }
                }
            }
            return _serviceList;
        }  

        /// <summary>
        /// Prints everything collected and asks for confirmation. Choice 1 saves through
        /// LinkAndCreateBdd, choice 2 clears every static field and restarts at parent entry, and
        /// anything else pauses and asks again.
        /// </summary>
        private static void RecapAdd()
        {
            Console.BackgroundColor = ConsoleColor.White;
            Console.WriteLine("Recapitulatif");

            Console.BackgroundColor = ConsoleColor.DarkRed;
            Console.WriteLine("Les parents de l'etudiant "+ _student.Firstname +" sont :");
            foreach (var parent in _parentList)
            {
                Console.WriteLine(parent.Firstname +" "+ parent.Lastname);
            }
            // Following this chain triggers lazy loads the first time. Classe.Building queries
            // BuildingModel.FindById(BuildingId), then Building.School queries
            // SchoolModel.FindById(SchoolId), so two database reads happen before the line prints.
            Console.WriteLine("Une inscription dans l'ecole " + _student.Classe.Building.School.Name +" A été demander, dans la classe "+ _student.Classe.Level +" de " + _student.Classe.Building.Type);
            Console.WriteLine("Ses restriction alimentaire ou autre sont :");
            foreach (var pai in _paiList)
            {
                Console.WriteLine(pai.Name  +" de type "+ pai.Type);
            }
            Console.WriteLine("Le ou les services choisis sont : ");
            foreach(Service service in _serviceList)
            {
                Console.WriteLine(service.Type);
            }
            bool boucle = true;
            while(boucle)
            {
                Console.WriteLine("Cela correspond t'il :");
                Console.WriteLine("1 - oui");
                Console.WriteLine("2 - non");
                string choice = Console.ReadLine();

                switch (choice)
                {
                    case "1":
                        // The save, and any further students it leads to, run inside this call
                        // before the loop flag is cleared.
                        LinkAndCreateBdd();
                        boucle = false;
                        break;

                    case "2":
                        //reinitialisation de toutes les variable commun
                        _buildingList = new List<Building>();
                        _classList = new List<Classe>();
                        _schoolList = new List<School>();
                        _serviceList = new List<Service>();
                        _student = new Student();
                        _paiList = new List<Pai>();
                        _parentList = new List<Parent>();
                        // Restarts the whole wizard with empty state, so the parents must be
                        // entered again.
                        ParentListAdd();
                        boucle = false;
                        break;

                    default:
                        CustomConsole.Pause("Erreur de saisie appuyez sur espace.");
                        break;
                }
            }
        }

        /// <summary>
        /// Saves the enrollment in a fixed order. The student row comes first, because its Id is
        /// needed for every link. Then each parent is inserted if new and bound to the student,
        /// each restriction is inserted and bound, and each chosen service is bound. Afterwards it
        /// offers to enroll another student with the same parents.
        /// </summary>
        private static void LinkAndCreateBdd()
        {
            using (var studentModel = new StudentModel())
            {
                studentModel.AddStudent(_student.Firstname, _student.Lastname, _student.Classe.Id, _student.CivilState); // ajout des student dans la base de donnée
                // This row's Id is the one that every BindParent, BindPai and BindService call
                // below uses.
                Student student = studentModel.FindLastStudent();

                using (var parentModel = new ParentModel())
                {
                    foreach (var parent in _parentList)
                    {
                        if (parent.Id == 0) // parent pas encore enregistre (les freres et soeurs reprennent les memes parents)
                        {
                            parentModel.AddParent(parent.Firstname, parent.Lastname, parent.Type, parent.CivilState, parent.NumberPhone);
                            // FindLastParent is called right after AddParent to pick up the new
                            // row's Id. Writing that Id back onto the in-memory parent makes the
                            // Id == 0 test false on a sibling pass.
                            parent.Id = parentModel.FindLastParent().Id;
                        }
                        parentModel.BindParent(parent.Id, student.Id); // lier les parent a l'eleve qui et actuelement en cours d'inscription 
                    

                    }
                }
                using (var paiModel = new PaiModel())
                {
                    //  la meme boucle forchaque que pour les les parents sauf que on y ajoute un type à la table de jointure afin de distinguer la maladie / ou nouriture desiré
                    foreach (var pai in _paiList)
                    {
                        // Insert, then read back: FindLastPai returns the row with the highest id,
                        // so it runs before the next AddPai. Two restrictions make two insert,
                        // read and bind rounds. Restrictions are inserted anew for each student,
                        // even when identical.
                        paiModel.AddPai(pai.Name, pai.Type);
                        Pai lastPai = paiModel.FindLastPai();
                        studentModel.BindPai(lastPai.Id, student.Id);

                    }
                }
                // Service rows already exist, so only link rows are written, one per entry; a
                // service picked twice is bound twice.
                foreach (var service in _serviceList)
                {
                    studentModel.BindService(service.Id, student.Id); //lien de l'utilisateur au services grace a la table de jointure
                }
 
            }

            bool Boucle = true;
            while(Boucle)
            {
                Console.WriteLine("Souhaité vous ajouter une eleves ?");
                Console.WriteLine("1 - Oui");
                Console.WriteLine("2 - Non");
                // TryParse leaves Reponse at 0 for non-numeric text, which falls to the default
                // branch and asks again.
                int.TryParse(Console.ReadLine(), out int Reponse);
                switch (Reponse)
                {
                    case 1:
                        // Only the per-student lists are cleared. _parentList and its saved Ids
                        // are kept, and StudentAdd overwrites the fields of the same _student
                        // object.
                        _paiList = new List<Pai>();
                        _serviceList = new List<Service>();
                        StudentAdd();//relancement du process de creation d'eleve si le parent a des frere et soeur a inscrire
                        Boucle = false;
                        break;
                    case 2:
                        Boucle = false;
                        Console.WriteLine("Felicitation votre eleves a bien etait enregistré");
                        break;
                    default:
                        CustomConsole.Pause("Echec de commande, recommancez");
                        break;
                }
            }

        }




        /// <summary>
        /// Entry point; the entire wizard, including every repeated student, runs nested inside
        /// this single call.
        /// </summary>
        static void Main()
        {
            ParentListAdd(); //debut de l'inscription
        }
    }
}
