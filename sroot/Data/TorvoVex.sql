CREATE TABLE Cards (
    ID INTEGER PRIMARY KEY,
    Front TEXT, FrontDimmed TEXT, Back TEXT, Detail TEXT,
    Caption TEXT, Description TEXT,
    Correct BOOLEAN, Column INTEGER, Address INTEGER, Relay INTEGER
);
INSERT INTO Cards VALUES (1, 'Card01Front.png', 'Card01FrontDimmed.png', 'Card01Back.png', 'Card01Detail.png', 'The Printing Press', 'True. Movable metal type was in use in Europe by the middle of the fifteenth century.', 1, 0, 0, 0);
INSERT INTO Cards VALUES (2, 'Card02Front.png', 'Card02FrontDimmed.png', 'Card02Back.png', 'Card02Detail.png', 'The Great Wall', 'False. The wall cannot be picked out by eye from the Moon; it is far too narrow.', 0, 1, 0, 1);
INSERT INTO Cards VALUES (3, 'Card03Front.png', 'Card03FrontDimmed.png', 'Card03Back.png', 'Card03Detail.png', 'Paper Money', 'True. Paper notes were used in China centuries before they appeared in Europe.', 1, 2, 0, 2);
INSERT INTO Cards VALUES (4, 'Card04Front.png', 'Card04FrontDimmed.png', 'Card04Back.png', 'Card04Detail.png', 'Viking Helmets', 'False. No horned helmet has ever been found from the Viking age.', 0, 3, 0, 3);
INSERT INTO Cards VALUES (5, 'Card05Front.png', 'Card05FrontDimmed.png', 'Card05Back.png', 'Card05Detail.png', 'The Telegraph', 'True. Messages crossed the Atlantic by cable decades before the telephone.', 1, 4, 1, 0);
INSERT INTO Cards VALUES (6, 'Card06Front.png', 'Card06FrontDimmed.png', 'Card06Back.png', 'Card06Detail.png', 'Ancient Olympics', 'False. The ancient games were held every four years, not every year.', 0, 5, 1, 1);
INSERT INTO Cards VALUES (7, 'Card07Front.png', 'Card07FrontDimmed.png', 'Card07Back.png', 'Card07Detail.png', 'The Steam Engine', 'True. Steam engines pumped water from mines before they drove trains.', 1, 0, 1, 2);
INSERT INTO Cards VALUES (8, 'Card08Front.png', 'Card08FrontDimmed.png', 'Card08Back.png', 'Card08Detail.png', 'Napoleon', 'False. He was of ordinary height for a Frenchman of his time.', 0, 2, 1, 3);
INSERT INTO Cards VALUES (9, 'Card09Front.png', 'Card09FrontDimmed.png', 'Card09Back.png', 'Card09Detail.png', 'The Compass', 'True. Magnetic compasses guided sailors long before satellites.', 1, 3, 0, 1);
INSERT INTO Cards VALUES (10, 'Card10Front.png', 'Card10FrontDimmed.png', 'Card10Back.png', 'Card10Detail.png', 'Glass Windows', 'True. The Romans set glass panes in some of their windows.', 1, 5, 1, 2);
