CREATE TABLE EmployeeView (EmployeeID INTEGER PRIMARY KEY, FirstName TEXT);
INSERT INTO EmployeeView VALUES (1, 'Nancy'), (2, 'Andrew'), (3, 'Janet'), (4, 'Margaret'), (5, 'Steven'),
    (6, 'Michael'), (7, 'Robert'), (8, 'Laura'), (9, 'Anne');
